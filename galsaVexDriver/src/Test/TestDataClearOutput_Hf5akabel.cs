/*
 * Serializes the adjust/clear analog output test for the listed HF firmware IDs and parses the
 * device's write answer. The request is the ClearOutput command byte, then Date, then the Command
 * byte. The answer's second byte becomes State.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataClearOutput_Hf5akabel : TestDataClearOutput, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        #region Properties

        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new MemoryStream())
            {
                elements.Write((byte)TestCommand);
                elements.Write(Date);
                elements.Write((byte)Command);
                return elements.ToArray();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var elements = new MemoryStream(data))
            {
                // The first answer byte is read and discarded, so State comes only from the byte
                // at offset 1.
                elements.ReadBYTE();

                this.State = (Enums.AdjustFlag)elements.ReadBYTE();
            }
        }
        #endregion Public methods

        #endregion Methods
        #endregion Properties
    }
}

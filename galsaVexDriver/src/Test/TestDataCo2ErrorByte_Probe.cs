/*
 * Reads the CO2 error bytes from Clip_CO2 firmware. The request is only the GetCo2ErrorByte
 * command byte, and the answer is parsed after its first byte.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class TestDataCo2ErrorByte_Probe : TestDataCo2ErrorByte, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Methods

        #region Public methods

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var elements = new MemoryStream(data))
            {
                elements.ReadByte();
                // Four bytes are requested starting at offset 1, so the answer is expected to hold
                // five bytes in all.
                this.ErrorBytes = elements.ReadByteArray(4);
            }
        }

        public byte[] SerializeReadParameter()
        {
            return new[] { (byte)this.TestCommand };
        }
        #endregion Public methods
        #endregion Methods
    }
}

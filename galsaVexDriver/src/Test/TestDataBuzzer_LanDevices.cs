/*
 * Builds the buzzer test payload for LanLoggerD firmware. The payload is one byte with the
 * TestBuzzer command code, then one byte with the Mode value, so a TestBuzzerBeep request ends
 * with byte 2.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    public class TestDataBuzzer_LanDevices : TestDataBuzzer, ISerializeWriteParameter 
    {
        #region Properties

        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new System.IO.MemoryStream())
            {
                elements.Write((byte)TestCommand);
                elements.Write((byte)Mode);
                return elements.ToArray();
            }
        }
        #endregion Public methods

        #endregion Methods
        #endregion Properties
    }
}

/*
 * Serializes the LAN display test for LanLoggerD firmware as two bytes: the SetDisplayTestModeLanD
 * code, then the Mode value. TestChassboard therefore yields a second byte of 6.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    public class TestDataDisplay_LanDevices : TestDataDisplay, ISerializeWriteParameter 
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

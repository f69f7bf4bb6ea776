/*
 * Serializes the clear-flash-page test for LanAdc firmware as the ClearDataFlash command byte
 * followed by PageNumber.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    public class TestDataClearDataFlash_LanDevices : TestDataClearDataFlash, ISerializeWriteParameter 
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new System.IO.MemoryStream())
            {
                elements.Write((byte)TestCommand);
                // PageNumber is an int, so it goes through the int overload of Write rather than
                // the byte cast used for the command.
                elements.Write(PageNumber);
                return elements.ToArray();
            }
        }
        #endregion Public methods

        #endregion Methods
    }
}

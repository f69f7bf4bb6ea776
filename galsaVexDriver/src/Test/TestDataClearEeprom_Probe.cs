/*
 * Serializes the clear-EEPROM test for Clip_CO2 firmware as a one-byte payload holding only the
 * ClearEeprom command code.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class TestDataClearEeprom_Probe : TestDataClearEeprom, ISerializeWriteParameter
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            return new[]{(byte)this.TestCommand};
        }

        #endregion Public methods

        #endregion Methods
    }
}

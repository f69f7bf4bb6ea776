/*
 * Firmware update data for HC2A devices, reusing the Clip update handling with its own flash page
 * layout.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.FirmwareUpdate
{
    [ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    public class FirmwareUpdateData_HC2A : FirmwareUpdateData_Clip
    {
        public FirmwareUpdateData_HC2A()
            : base()
        {
            this.PAGE_SIZE = 2048;
            // 64 pages of 2048 bytes give 131072 bytes, which is the 128KB noted.
            this.PAGE_COUNT = 64;// = 128KB
        }
    }
}

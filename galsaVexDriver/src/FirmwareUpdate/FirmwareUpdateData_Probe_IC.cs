/*
 * Handles the IC variant; it reuses the whole probe update procedure with only the firmware ID
 * sent in Start changed.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
public class FirmwareUpdateData_Probe_IC : FirmwareUpdateData_Probe
{
    public FirmwareUpdateData_Probe_IC()
    {
        this._UpdateFirmwareID = FirmwareID.HCD_IC;
    }
}

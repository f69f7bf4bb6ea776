/*
 * Handles the LDP variant; it reuses the whole probe update procedure with only the firmware ID
 * sent in Start changed.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
public class FirmwareUpdateData_Probe_LDP : FirmwareUpdateData_Probe
{
    public FirmwareUpdateData_Probe_LDP()
    {
        this._UpdateFirmwareID = FirmwareID.HCD_LDP;
    }
}

/*
 * RF update start payload for RfLoggerAdc; only the firmware ID differs from the shared Init
 * serialization.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[RfWriteCommand(RfCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
public class FirmwareUpdateData_RfLoggerAdc_Init : FirmwareUpdateData_Rf_Init
{
    public override FirmwareID FirmwareId { get => FirmwareID.RfLoggerAdc; }
}

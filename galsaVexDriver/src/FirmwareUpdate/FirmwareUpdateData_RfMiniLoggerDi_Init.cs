/*
 * RF update start payload for RfMiniLoggerDi; only the firmware ID differs from the shared Init
 * serialization.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[RfWriteCommand(RfCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
public class FirmwareUpdateData_RfMiniLoggerDi_Init : FirmwareUpdateData_Rf_Init
{
    public override FirmwareID FirmwareId { get => FirmwareID.RfMiniLoggerDi; }
}

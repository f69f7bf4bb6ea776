/*
 * RF update start payload for RfLoggerPT100; only the firmware ID differs from the shared Init
 * serialization.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[RfWriteCommand(RfCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class FirmwareUpdateData_RfLoggerPT100_Init : FirmwareUpdateData_Rf_Init
{
    public override FirmwareID FirmwareId { get => FirmwareID.RfLoggerPT100; }
}

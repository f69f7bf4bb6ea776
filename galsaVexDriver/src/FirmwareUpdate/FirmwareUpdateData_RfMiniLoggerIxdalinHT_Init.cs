/*
 * RF update start payload for RfMiniLoggerIxdalinHT; only the firmware ID differs from the shared
 * Init serialization.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
namespace galsaVex.Driver.FirmwareUpdate;

[RfWriteCommand(RfCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
public class FirmwareUpdateData_RfMiniLoggerIxdalinHT_Init : FirmwareUpdateData_Rf_Init
{
    public override FirmwareID FirmwareId { get => FirmwareID.RfMiniLoggerIxdalinHT; }
}

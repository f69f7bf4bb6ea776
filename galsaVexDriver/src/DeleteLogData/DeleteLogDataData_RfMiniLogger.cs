/*
 * Empty delete-log-data subclass tagged with six RfMiniLogger firmware IDs and
 * RfCommand.DeleteLogData. It adds no members, so what it carries lies only in its attributes and
 * base class.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteLogData
{
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [RfWriteCommand(Enums.RfCommand.DeleteLogData)]
    public class DeleteLogDataData_RfMiniLogger : DeleteLogDataData
    {
    }
}

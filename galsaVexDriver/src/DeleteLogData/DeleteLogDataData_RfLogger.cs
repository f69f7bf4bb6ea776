/*
 * Empty subclass for three RF logger firmware IDs, marked with the RfWriteCommand attribute for
 * RfCommand.DeleteLogData.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteLogData
{
    [FirmwareIdIdentify(Enums.FirmwareID.RfLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    [RfWriteCommand(Enums.RfCommand.DeleteLogData)]
    public class DeleteLogDataData_RfLogger : DeleteLogDataData
    {
    }
}

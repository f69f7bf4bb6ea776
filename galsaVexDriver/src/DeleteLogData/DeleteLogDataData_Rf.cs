/*
 * Two memberless delete-log-data requests tagged with the RF DeleteLogData command, one for RF
 * logger firmware and one for RF mini logger firmware; neither implements a parameter serializer,
 * so they add no payload fields.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteLogData
{
  [RfWriteCommand(RfCommand.DeleteLogData)]
  [FirmwareIdIdentify(FirmwareID.RfLogger)]
  [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
  [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
  public class DeleteLogDataData_RfLogger : DeleteLogDataData
  {
  }

  [RfWriteCommand(RfCommand.DeleteLogData)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
  public class DeleteLogDataData_RfMiniLogger : DeleteLogDataData
  {
  }
}

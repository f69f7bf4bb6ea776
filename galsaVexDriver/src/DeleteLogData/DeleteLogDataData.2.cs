/*
 * Memberless abstract base for delete-log-data requests; it carries only a nice name and firmware
 * tags.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteLogData
{
  [ClassNiceName("Delete log data")]
  [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
  [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
  [FirmwareIdIdentify(FirmwareID.LanAdc)]
  public abstract class DeleteLogDataData
  {
  }
}

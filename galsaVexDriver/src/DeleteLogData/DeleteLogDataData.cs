/*
 * Abstract base for delete-log-data requests; it carries a display-name attribute and three
 * FirmwareIdIdentify attributes, and has no members.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.DeleteLogData
{
    [ClassNiceName("Delete log data")]
    [FirmwareIdIdentify(Enums.FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(Enums.FirmwareID.LanAdc)]
    public abstract class DeleteLogDataData
    {
        protected DeleteLogDataData()
        {
        }
    }
}

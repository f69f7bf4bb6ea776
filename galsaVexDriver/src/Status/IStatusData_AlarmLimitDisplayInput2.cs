/*
 * Pairs two limit-display settings for input 2, one warning level and one alarm level, both of one
 * shared type.
 */
using galsaVex.Driver;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_AlarmLimitDisplayInput2
    {
        IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput2Warning { get; set; }
        IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput2Alarm { get; set; }
    }

}

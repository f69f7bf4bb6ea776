/*
 * Two alarm limit displays for input 1, one for warning and one for alarm.
 */
namespace galsaVex.Driver.Status
{
    public interface IStatusData_AlarmLimitDisplayInput1
    {
        IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Warning { get; set; }
        IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Alarm { get; set; }
    }
}

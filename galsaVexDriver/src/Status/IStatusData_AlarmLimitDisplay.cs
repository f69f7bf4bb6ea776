/*
 * Alarm limits of one measure point; nullable low, high and hysteresis values can stay unset, and
 * IsActive is get-only.
 */
using galsaVex.Enums;
using System.ComponentModel;

namespace galsaVex.Driver.Status
{
    /// <summary>
    /// ExpandableObjectConverter is the System.ComponentModel converter that shows an object's
    /// properties as expandable sub-items.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IStatusData_AlarmLimitDisplay
    {
        MeasurePointType MeasurePointType { get; set; }
        float? LowAlarm { get; set; }
        float? HighAlarm { get; set; }
        float? Hysterese { get; set; }
        bool IsActive { get; }
    }
}

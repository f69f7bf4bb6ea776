/*
 * Holds the alarm limits for one measure point, where each limit may be unset, and reports whether
 * any limit is in effect along with a compact text form of the limits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    public class StatusData_AlarmLimitDisplay : IStatusData_AlarmLimitDisplay
    {
        public Enums.MeasurePointType MeasurePointType { get; set; }

        public float? LowAlarm { get; set; } = null;

        public float? HighAlarm { get; set; } = null;

        public float? Hysterese { get; set; } = null;

        /// <summary>
        /// An unset limit is replaced by NaN before the nDef check, so the point counts as active
        /// when nDef returns false for at least one of the two limits.
        /// </summary>
        public bool IsActive => !FloatExtensions.nDef(this.LowAlarm.GetValueOrDefault(float.NaN)) ||
            !FloatExtensions.nDef(this.HighAlarm.GetValueOrDefault(float.NaN));

        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append($"{MeasurePointType}");
            // Only the measure point type is printed unless a low or high limit is set, so a
            // hysteresis without any limit is not shown.
            if (LowAlarm.HasValue || HighAlarm.HasValue)
            {
                strBuilder.Append(":");
                if (LowAlarm.HasValue)
                {
                    // Example: Temp with LowAlarm 2.5, HighAlarm 30 and Hysterese 1 gives "Temp:
                    // <=2.5 / >=30 / ⎎1", and "0.###" keeps at most three decimals.
                    strBuilder.Append($" <=").AppendFormat("{0:0.###}", LowAlarm);
                }
                if (HighAlarm.HasValue)
                {
                    if (LowAlarm.HasValue) strBuilder.Append($" /");
                    strBuilder.Append($" >=").AppendFormat("{0:0.###}", HighAlarm);
                }
                if (Hysterese.HasValue)
                {
                    strBuilder.Append($" / ⎎").AppendFormat("{0:0.###}", Hysterese);
                }
            }

            return strBuilder.ToString();
        }
    }
}

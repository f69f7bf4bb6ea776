/*
 * Formats Param1 as a TimeSpan of that many seconds; for example, 90 gives "00:01:30".
 */
using System;

namespace galsaVex.Driver.Event
{
    public class InfoIntervalEventDataEntry: EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                return TimeSpan.FromSeconds(Param1).ToString();
            }
        }
    }
}

/*
 * Decodes Param1 and Param2 as timestamps, the same way the parser decodes record times, and shows
 * them as "first .. second".
 */
using System;

namespace galsaVex.Driver.Event
{
    public class InfoLogDataReadEventDataEntry: EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                DateTime t1 = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(Param1));
                DateTime t2 = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(Param2));

                return String.Format("{0} .. {1}", t1, t2);
            }
        }
    }
}

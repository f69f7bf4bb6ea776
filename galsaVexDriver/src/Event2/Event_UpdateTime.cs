/*
 * Shows the old and new clock values, in Unix-epoch seconds at offsets 0 and 4, as UTC date-times
 * joined by an arrow.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.UpdateTime)]
    public class Event_UpdateTime : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var time1 = ParseDate(para, 0);
            var time2 = ParseDate(para, 4);
            Parameter = "Time = " + time1 + " -> " + time2;
        }
    }
}

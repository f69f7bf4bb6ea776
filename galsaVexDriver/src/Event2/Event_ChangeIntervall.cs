/*
 * Shows the 16-bit values at offsets 0 and 2 as an interval change in seconds, old to new; a
 * missing value shows "invalid".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.ChangeIntervall)]
    public class Event_ChangeIntervall : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var oldIntervall = ParseShort(para, 0);
            var newIntervall = ParseShort(para, 2);
            Parameter = $"Intervall = {oldIntervall}s -> {newIntervall}s";
        }
    }
}

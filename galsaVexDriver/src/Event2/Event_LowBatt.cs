/*
 * Maps the first byte to the low-battery source, 0 for the counter and 1 for measurement; other
 * values give "invalid parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.LowBatt)]
    public class Event_LowBatt : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            string[] LowBattSource = { "Batt-Counter", "Batt measure" };
            Parameter = ParseEnum(para, 0, LowBattSource);
        }
    }
}

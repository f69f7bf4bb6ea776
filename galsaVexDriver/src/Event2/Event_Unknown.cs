/*
 * Bound to EventType.UnknownEvent through its Event attribute; Parse ignores the bytes and leaves
 * Parameter empty.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.UnknownEvent)]
    public class Event_Unknown : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            Parameter = string.Empty;
        }
    }
}

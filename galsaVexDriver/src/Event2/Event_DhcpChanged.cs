/*
 * Maps the first parameter byte to "Off" for 0 or "On" for 1; any other value, or no bytes, gives
 * "invalid parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.DhcpChanged)]
    public class Event_DhcpChanged : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            string[] ModeString = { "Off", "On" };
            Parameter = ParseEnum(para, 0, ModeString);
        }
    }
}

/*
 * Maps the first byte to the unpair source, 0 for command or 1 for key; other values show "Source
 * = invalid parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.UnpairDevice)]
    public class Event_UnpairDevice : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            string[] UnpairReason = { "Command", "Key" };
            Parameter = "Source = " + ParseEnum(para, 0, UnpairReason);
        }
    }
}

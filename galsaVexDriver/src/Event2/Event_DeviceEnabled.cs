/*
 * This event has no parameter to show, so Parameter is set to the empty string.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.DeviceEnabled)]
public class Event_DeviceEnabled : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        Parameter = string.Empty;
    }
}

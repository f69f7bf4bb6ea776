using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.SensorOk)]
public class Event_SensorOk : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        // This event has no payload, so the parameter text is always empty.
        Parameter = string.Empty; ;
    }
}

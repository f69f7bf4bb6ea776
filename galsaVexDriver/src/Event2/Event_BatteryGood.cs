/*
 * Hands the bytes, offset 0 and three reset or voltage labels to ParseEnum, and stores the
 * returned text as Parameter.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.BatteryGood)]
public class Event_BatteryGood : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        var type = new[]
        {
            "Manual counter reset",
            "Auto counter reset",
            "Measure voltage over threshold"
        };

        Parameter = ParseEnum(para, 0, type);
    }
}

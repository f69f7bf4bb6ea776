/*
 * Shows the first two bytes joined by an arrow; with fewer than two, Parameter becomes "invalid
 * parameter".
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.WifiChanged)]
public class Event_WifiChanged: EventEntryBase
{
    public override void Parse(byte[] para)
    {
        if (para.Length >= 2)
        {
            Parameter = $"WifConfigId {para[0]} -> {para[1]}";
            return;
        }
        Parameter = "invalid parameter";
    }
}

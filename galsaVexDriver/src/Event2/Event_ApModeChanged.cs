/*
 * Hands the bytes, offset 0 and the labels "Enabled" and "Disabled" to ParseEnum and stores its
 * text.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.ApModeChanged)]
public class Event_ApModeChanged : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        var type = new[]
        {
            "Enabled",
            "Disabled"
        };

        Parameter = ParseEnum(para, 0, type);
    }
}

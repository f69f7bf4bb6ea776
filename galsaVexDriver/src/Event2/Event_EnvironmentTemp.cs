/*
 * Builds "Temp = " from ParseFloat at offset 0, and leaves Parameter unset for an empty array.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.EnvironmentTemp)]
public class Event_EnvironmentTemp : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        if (para.Length > 0)
        {
            Parameter = "Temp = " + ParseFloat(para, 0);
        }
    }
}

/*
 * Shows the first parameter byte as a decimal command number; an empty array leaves Parameter
 * unset.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.Adjust)]
public class Event_Adjust : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        if (para.Length > 0)
        {
            Parameter = "Command = " + para[0].ToString();
        }
    }
}

/*
 * Shows the integer that ParseInt reads at offset 0 as the serial in Parameter.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.ProbeConnected)]
public class Event_ProbeConnected : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        var serial = ParseInt(para, 0);

        Parameter = "Serial = " + serial;

    }
}

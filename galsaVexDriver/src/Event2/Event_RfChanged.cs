/*
 * Needs at least three bytes, shown as address, channel and net ID. With fewer bytes, Parameter
 * stays unchanged.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;


[Event(Enums.EventType.RfChanged)]
public class Event_RfChanged : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        if (para.Length >= 3)
        {
            var address = para[0];
            var channel = para[1];
            var netId = para[2];

            Parameter = $" Address = {address}, Channel = {channel}, Net-ID = {netId}";
        }
    }
}

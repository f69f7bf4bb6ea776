/*
 * Shows the first four bytes as a signed 32-bit serial number; fewer than four bytes gives "Serial
 * = invalid".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.RfCommunicationError)]
    public class Event_RfCommunicationError : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var probeId = ParseInt(para, 0);
            Parameter = "Serial = " + probeId;
        }
    }
}

/*
 * Maps the first byte to a DNS failure reason: 0 means no response and 1 means unknown host. Other
 * values show "invalid parameter", and with no bytes Parameter stays empty.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.DnsError)]
    public class Event_DnsError : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            Parameter = string.Empty;
            if (para.Length > 0)
            {
                string[] DnsErrorReason = { "No response from DNS", "Unkown host" };
                Parameter = "Reason: " + ParseEnum(para, 0, DnsErrorReason);
            }
        }
    }
}

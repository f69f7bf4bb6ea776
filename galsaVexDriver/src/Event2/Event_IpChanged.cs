/*
 * Joins the IP that ParseIp reads at offset 0 with the Fixed-IP or DHCP label that ParseEnum reads
 * at offset 4.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Event2;

[Event(Enums.EventType.IpChanged)]
public class Event_IpChanged : EventEntryBase
{
    public override void Parse(byte[] para)
    {
        var type = new[]
        {
            "Fixed-IP",
            "DHCP"
        };
        var ip = ParseIp(para, 0);
        var typeString = ParseEnum(para, 4, type);

        Parameter = "IP = " + ip + ", Source = " + typeString;
    }
}

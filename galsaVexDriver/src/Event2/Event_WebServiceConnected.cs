/*
 * Shows the first four parameter bytes as a dotted address. Empty input leaves Parameter empty,
 * and one to three bytes show "IP = invalid".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.WebServiceConnected)]
    public class Event_WebServiceConnected : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            Parameter = string.Empty;
            if (para.Length > 0)
            {
                var ip = ParseIp(para, 0);
                Parameter = "IP = " + ip;
            }
        }
    }
}

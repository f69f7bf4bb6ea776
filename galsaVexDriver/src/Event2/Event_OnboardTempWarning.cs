/*
 * Reads a 4-byte float at offset 0 and shows it in degrees Celsius; fewer than four bytes shows
 * "invalid" in place of the number.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.OnboardTempWarning)]
    public class Event_OnboardTempWarning : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var temp = ParseFloat(para, 0);
            Parameter = "Onboard temp out of spec: " + temp + "°C";
        }
    }
}

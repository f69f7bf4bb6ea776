/*
 * Shows the old and new serials from 32-bit integers at offsets 0 and 4; each missing value shows
 * "invalid".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.SensorReplaced)]
    public class Event_SensorReplaced : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var oldProbeId = ParseInt(para, 0);
            var newProbeId = ParseInt(para, 4);
            Parameter = "Serial = " + oldProbeId + " -> " + newProbeId;
        }
    }
}

/*
 * Formats the parameter bytes of a sensor-not-connected event as readable text giving the sensor's
 * serial.
 */
using galsaVex.Attributes;

using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.SensorNotConnected)]
    public class Event_SensorNotConnected : EventEntryBase
    {
        public Event_SensorNotConnected()
        {
        }

        public override void Parse(byte[] para)
        {
            // Reads the serial as an integer from offset 0 of the event parameters.
            var s = ParseInt(para, 0);
            Parameter = string.Format("Serial = {0}", s);
        }
    }
}

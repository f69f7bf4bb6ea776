/*
 * Bound to EventType.CalibrationMode through its Event attribute; Parse ignores the parameter
 * bytes and sets Parameter empty.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.CalibrationMode)]
    public class Event_CalibrationMode : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            Parameter = string.Empty;
        }
    }
}

/*
 * Maps the first byte to a reset cause, where index 0 is power cycle and 2 is watchdog; other
 * values give "invalid parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.HardwareReset)]
    public class Event_HardwareReset : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            string[] ResetReason = { "Power Cycle", "Brownount", "Watchdog" };
            Parameter = ParseEnum(para, 0, ResetReason);
        }
    }
}

/*
 * Needs at least two bytes, otherwise the result is "invalid parameter". Byte 0 is shown raw as
 * the input number, and byte 1 picks a failure kind from 0, unknown, to 3, threshold overload.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.SensorAlarm)]
    public class Event_SensorAlarm : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            string[] SensorFailure = { "Unknown", "Open Loop", "Short Cirquit", "Threshold overload" };
            if (para.Length > 1)
            {
                var input = "Input " + para[0];
                // For example, bytes 02 01 give "Input 2, Open Loop"; a byte 1 above 3 yields
                // "Input 2, invalid parameter".
                var failure = ParseEnum(para, 1, SensorFailure);

                Parameter = input + ", " + failure;
            }
            else
            {
                Parameter = "invalid parameter";
            }
        }
    }
}

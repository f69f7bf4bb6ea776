/*
 * Needs at least two bytes, otherwise the result is "invalid parameter". Byte 0 picks the reason,
 * from index 0, SSID not found, to 2, bad RSSI.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.WifiConnectionError)]
    public class Event_WifiConnectionError : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            if (para.Length >= 2)
            {
                string[] WifiFailureReason = { "SSID not found", "Password error", "Bad RSSI" };
                // Byte 1 is shown raw as the configuration id; for example, 01 02 gives
                // "WifConfigId 2 | Reason: Password error".
                Parameter = $"WifConfigId {para[1]} | Reason: {ParseEnum(para, 0, WifiFailureReason)}";
            }
            else
            {
                Parameter = "invalid parameter";
            }
        }
    }
}

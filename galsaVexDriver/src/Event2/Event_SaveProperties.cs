/*
 * Names the channel from byte 0, with 0 for Modbus and 1 for RMS. Length must exceed 1 before
 * mapping, so a single byte leaves Parameter empty, and an out-of-range value shows "invalid
 * parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.SaveProperties)]
    public class Event_SaveProperties : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            Parameter = string.Empty;
            if (para.Length > 1)
            {
                string[] UpdateMethodArray = { "Modbus", "RMS" };
                Parameter = "Updated over <" + ParseEnum(para, 0, UpdateMethodArray) + ">";
            }
        }
    }
}

/*
 * Decodes bit 0 of the first byte as supply and bit 1 as battery, and ignores the other bits. For
 * example, 0x03 gives "Supply = True, Battery = True". No bytes gives "invalid parameter".
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.SupplyChanged)]
    public class Event_SupplyChanged : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            if (para.Length > 0)
            {
                bool supply = (para[0] & 0x01) > 0;
                bool battery = (para[0] & 0x02) > 0;
                Parameter = $"Supply = {supply}, Battery = {battery}";
            }
            else
            {
                Parameter = "invalid parameter";
            }
        }
    }
}

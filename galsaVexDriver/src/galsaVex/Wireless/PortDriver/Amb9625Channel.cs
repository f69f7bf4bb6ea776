/*
 * Lists byte-backed channel numbers for another radio. Undefined is 0, the value an unassigned
 * field of this enum holds.
 */
namespace galsaVex.Wireless.PortDriver
{
    public enum Amb9625Channel:byte
    {
        Undefined = 0,
        Channel1 = 21,
        Channel2 = 22,
        Channel3 = 23,
        Channel4 = 24,
        Channel5 = 25,
        Channel6 = 26,
        Channel7 = 27,
        Channel8 = 28,
        Channel9 = 29,
        Channel10 = 30,
        ChannelService = 31
    }
}

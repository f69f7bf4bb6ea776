/*
 * Defines byte-backed radio channel and command codes, so each value casts directly to one
 * protocol byte. Undefined is 0, the value an unassigned field of this enum holds.
 */
using galsaVex.PortDriver;
using galsaVex.Model;

namespace galsaVex.Wireless.PortDriver
{
    public enum Amb8626Channel:byte { Undefined = 0, Channel1 = 102, Channel2 = 104, Channel3 = 106, Channel4 = 108, Channel5 = 110, ChannelService = 130 }
    

    
    public enum Amb8626Commands : byte {
        DataEx = 0x01,
        Reset = 0x05,
        WriteSettings = 0x09,
        ReadSettings = 0x0A,
        DataExInd = 0x81
    }
}

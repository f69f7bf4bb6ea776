/*
 * Write-only form of the RF init parameters, with Subnet where RfInitData has NetId. Its layout
 * follows RfInitData's serializer field for field: Serial, Subnet, Address, Channel, Interval,
 * then the two listen timing bytes. There is no reader, so answers are not parsed by this class.
 */
using System.IO;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfInit
{
    public class RfInitData24 : ISerializeWriteParameter
    {
        public uint Serial { get; set; }
        public byte Subnet { get; set; }
        public byte Address { get; set; }
        public byte Channel { get; set; }
        public ushort Interval { get; set; }

        public byte WaitBeforeListenMs { get; set; }
        public byte ReceiveDuration10Ms { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(Serial);
                m.WriteByte(Subnet);
                m.WriteByte(Address);
                m.WriteByte(Channel);
                m.Write(Interval);
                m.WriteByte(WaitBeforeListenMs);
                m.WriteByte(ReceiveDuration10Ms);
                return m.ToArray();
            }
        }
    }
}

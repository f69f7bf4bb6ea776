/*
 * Holds the RF network parameters for initialising a device and converts them to and from bytes in
 * one fixed order: Serial, NetId, Address, Channel, Interval, WaitBeforeListenMs,
 * ReceiveDuration10Ms. The two methods mirror each other, so a payload produced by one can be read
 * back by the other.
 */
using System.IO;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfInit
{
    public class RfInitData : ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public uint Serial { get; set; }
        public byte NetId { get; set; }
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
                m.WriteByte(NetId);
                m.WriteByte(Address);
                m.WriteByte(Channel);
                m.Write(Interval);
                m.WriteByte(WaitBeforeListenMs);
                m.WriteByte(ReceiveDuration10Ms);
                return m.ToArray();
            }
        }
        /// <summary>
        /// Overwrites every property from the answer in write order; reordering the serializer
        /// requires the same change here.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                Serial = m.ReadUInt();
                NetId = m.ReadBYTE();
                Address = m.ReadBYTE();
                Channel = m.ReadBYTE();
                Interval = m.ReadUShort();
                WaitBeforeListenMs = m.ReadBYTE();
                ReceiveDuration10Ms = m.ReadBYTE();
            }
        }
    }
}

/*
 * Describes an RF init request: device type, serial and the measuring point types a device
 * reports, parsed from an answer and written back in the same layout.
 */
using System.IO;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfInit
{
    public class RfInitRequestData : IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public Enums.DeviceType DeviceType { get; set; }
        public uint Serial { get; set; }

        public byte ValueCount { get; set; }
        public Enums.MeasurePointType[] ValueTypes { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)m.ReadBYTE();
                Serial = m.ReadUInt();

                ValueCount = m.ReadBYTE();
                // ValueCount sizes both the array and the loop, so a count of 0 gives an empty
                // array and reads nothing more.
                ValueTypes = new Enums.MeasurePointType[ValueCount];
                for (int i = 0; i < ValueCount; i++)
                    ValueTypes[i] = (Enums.MeasurePointType)m.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write((byte)DeviceType);
                m.Write(Serial);

                // ValueCount is written as set, not taken from ValueTypes.Length, and the reader
                // relies on it matching the entries that follow; ValueTypes must not be null for
                // the foreach.
                m.Write(ValueCount);
                foreach (var b in ValueTypes)
                    m.WriteByte((byte)b);

                return m.ToArray();
            }
        }
    }
}

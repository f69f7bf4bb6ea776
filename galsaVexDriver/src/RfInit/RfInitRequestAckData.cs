/*
 * Answers an RF init request by serializing the device Serial followed by WaitInitSeconds through
 * the stream's Write extensions.
 */
using System.IO;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RfInit
{
    public class RfInitRequestAckData : ISerializeWriteParameter
    {
        public uint Serial { get; set; }
        public ushort WaitInitSeconds { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(Serial);
                m.Write(WaitInitSeconds);
                return m.ToArray();
            }
        }
    }
}

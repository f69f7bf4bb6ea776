using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Wireless.Driver;

namespace galsaVex.Driver.RfSync
{
    [ClassNiceName("Sync")]
    public class RfSyncData : ISerializeWriteParameter
    {
        public DateTime Time { get; set; }

        /// <summary>
        /// Defaults to the current UTC time.
        /// </summary>
        public RfSyncData() : this(DateTime.UtcNow) { }
        /// <summary>
        /// Only positive offsets shift the time; zero or a negative offset keeps the current time.
        /// </summary>
        public RfSyncData(long offsetMs) : this()
        {
            if (offsetMs > 0)
            {
                Time = Time.AddMilliseconds(offsetMs);
            }
        }
        public RfSyncData(DateTime time)
        {
            Time = time;
        }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                // Writes the 8-byte timestamp that the combined format below also starts with.
                m.WriteDateTimeWithMilis(Time);
                return m.ToArray();
            }
        }

        #region Sync combined with a following command

        // Format of the data after the 8 byte timestamp:
        // 0: command, command parameter
        // 1 and above: 0xFF marker, 4 byte serial, command, command parameter
        public byte[] SerializeWriteParameter(PendingCommand cmd, int format, uint serial)
        {
            using var m = new MemoryStream();
            m.WriteDateTimeWithMilis(Time);

            // marker and serial number only when format is at least 1
            if (format >= 1)
            {
                // With format 1, a 20-byte parameter yields 8 + 1 + 4 + 1 + 20 = 34 bytes.
                m.WriteByte(0xFF);  // here instead of command
                m.Write(serial);
            }

            m.WriteByte(cmd.Command);
            m.Write(cmd.ParameterData);

            return m.ToArray();
        }
        #endregion
    }
}

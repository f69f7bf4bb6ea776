/*
 * Request object for one page of an event-log read: it sends sub-command byte 2, and the answer
 * gives a status plus one page of raw records.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Event
{
    [ModbusReadCmd(ModBusCommand.ReadEventData)]
    public class EventData_LanLogger_Read : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public LogDataReadStatus Status { get; set; }

        public byte[] PageData { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Byte 2 selects the page read; the init step uses byte 1 on the same
                // ReadEventData command.
                ms.WriteByte(2);

                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                this.Status = (LogDataReadStatus)ms.ReadBYTE();
                // The 238-byte page holds exactly 17 records of 14 bytes (17 × 14 = 238), which
                // EventDataParser then splits.
                PageData = ms.ReadByteArray(238);
            }
        }
    }
}

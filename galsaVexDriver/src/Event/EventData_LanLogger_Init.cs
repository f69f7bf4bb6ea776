/*
 * Request object for the first step of an event-log read: it sends sub-command byte 1 and takes
 * the status byte from the answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Event
{
    [ModbusReadCmd(ModBusCommand.ReadEventData)]
    public class EventData_LanLogger_Init : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public LogDataReadStatus Status { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(1);

                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Only the first answer byte is used; an empty answer throws IndexOutOfRangeException.
            this.Status = (LogDataReadStatus)data[0];
        }
    }
}

/*
 * Decodes the measurement answer that RfLogger and RfLoggerPT100 devices give when read over
 * Modbus rather than sent as RF updates. The byte layout matches the RF update: header fields,
 * then a count byte and that many type, flags and float entries. Unlike the RF update class, it
 * does not derive a protocol version from the flags.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ClassNiceName("Measurement")]
    [ModbusReadCmd(ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class MeasurementData_RfLoggerModbus : MeasurementData, IMeasurementData_Battery, IMeasurementData_Flags, IMeasurementData_ProbeSerial, IMeasurementData_MeasureTime, IMeasurementData_DeviceType, IDeserializeReadAnswer
    {
        public DeviceType DeviceType { get; set; }
        public override uint Serial { get; set; }
        public DateTime MeasureTime { get; set; }
        public DeviceStatusFlags Flags { get; set; }
        public byte Battery { get; set; }
        public uint ProbeSerial { get; set; }

        public override MeasurementValue[] Values { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                DeviceType = (DeviceType)mem.ReadBYTE();
                Serial = mem.ReadUInt();
                MeasureTime = mem.ReadDateTime();
                Flags = (DeviceStatusFlags)mem.ReadBYTE();
                Battery = mem.ReadBYTE();
                ProbeSerial = mem.ReadUInt();

                // The count byte, not the payload length, sets how many entries are read, so
                // trailing bytes after the last entry stay unread. A count of 0 gives an empty
                // array.
                byte cnt = mem.ReadBYTE();
                Values = new MeasurementValue[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    Values[i] = new MeasurementValue()
                    {
                        ValueType = (MeasurePointType)mem.ReadBYTE(),
                        ValueFlags = (MeasurePointFlags)mem.ReadBYTE(),
                        Value = mem.ReadFloat()
                    };
                }
            }
        }
    }
}

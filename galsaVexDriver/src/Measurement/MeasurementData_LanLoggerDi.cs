/*
 * Decodes the LanLoggerDi measurement answer, which has field for field the same layout as the
 * LanDo answer: device type, serial, measurement time, status flags, battery byte and probe
 * serial, then a count-prefixed list of value entries. Each read advances the shared stream, so
 * the assignment order is the wire order.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ModbusReadCmd(ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    public class MeasurementData_LanLoggerDi : MeasurementData, IMeasurementData_DeviceType, IMeasurementData_ProbeSerial, IMeasurementData_MeasureTime, IMeasurementData_Flags, IMeasurementData_Battery, IDeserializeReadAnswer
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

                // A count of 0 yields an empty Values array rather than null. At most 255 entries
                // can be described, and bytes beyond the counted entries are not read.
                byte cnt = mem.ReadBYTE();
                Values = new MeasurementValue[cnt];
                for (int i = 0; i < Values.Length; i++)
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

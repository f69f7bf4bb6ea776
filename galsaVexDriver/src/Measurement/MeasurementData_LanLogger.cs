/*
 * Decodes the measurement answer shared by the LanLogger family firmware IDs listed on the class.
 * The header matches the other LAN devices: device type, serial, measurement time, status flags,
 * battery byte and probe serial, read in exactly that order. No count byte follows, and the value
 * entries fill the rest of the payload.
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
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    public class MeasurementData_LanLogger : MeasurementData, IMeasurementData_DeviceType, IMeasurementData_ProbeSerial, IMeasurementData_MeasureTime, IMeasurementData_Flags, IMeasurementData_Battery, IDeserializeReadAnswer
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

                // Every remaining six bytes (type byte, flags byte, float) form one entry. For
                // example, 30 remaining bytes give 5 values, and 31 also give 5, with the last
                // byte never read.
                long cnt = (mem.Length - mem.Position) / 6;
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

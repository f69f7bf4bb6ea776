/*
 * Decodes the measurement update that RF devices send passively, for the mini logger, logger and
 * display firmware IDs listed on the class. The layout is the LAN-style header (device type,
 * serial, measurement time, status flags, battery, probe serial), then a count byte and that many
 * value entries. After reading the entries it derives ProtocolVersion from the status flags
 * already read.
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
    [RfPassiveOnlyCommand(RfCommand.UpdateMeasurement)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    [FirmwareIdIdentify(FirmwareID.RfDisplay)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class MeasurementData_Rf : MeasurementData, IMeasurementData_Battery, IMeasurementData_Flags, IMeasurementData_ProbeSerial, IMeasurementData_MeasureTime, IMeasurementData_DeviceType, IDeserializeReadAnswer
    {
        public DeviceType DeviceType { get; set; }
        public override uint Serial { get; set; }
        public DateTime MeasureTime { get; set; }
        public DeviceStatusFlags Flags { get; set; }
        public byte Battery { get; set; }
        public uint ProbeSerial { get; set; }

        public override MeasurementValue[] Values { get; set; }
        /// <summary>
        /// Not read from the payload; it holds bits 5 and 6 of Flags, so its range is 0 to 3.
        /// </summary>
        public int ProtocolVersion { get; set; }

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

                // The mask 0x60 keeps bits 5 and 6 and the shift moves them down, so flags 0x45
                // give 0x40 >> 5 = 2. Because the value is computed here, it reflects Flags only
                // as decoded and does not follow later changes to Flags.
                ProtocolVersion = ((byte)Flags & 0x60) >> 5;
            }
        }
    }
}

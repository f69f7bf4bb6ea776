/*
 * Decodes the RF-only status answers of the mini logger ADC firmware for status numbers 1 and 2.
 * The byte layout follows the mini logger decoders, but several float and counter slots are read
 * and thrown away. The values kept are the ADC adjustment values, the battery slot and, for status
 * 2, the offset and PCB temperature fields. Both methods read one MemoryStream front to back, so
 * each discarded read holds the position of the fields after it.
 */
using System;
using System.IO;
using galsaVex.Interfaces;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.Status
{
    [RfReadCommand(RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfMiniLoggerAdc, 1)]
    public class StatusData_RfMiniLoggerAdc : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer,
        IStatusData_Rf,
        IStatusData_ADCAdj, IStatusData_BatAdj
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PropertyId { get; set; }
        public override FirmwareID FirmwareId { get; set; }
        public override ushort FirmwareVersion { get; set; }

        public bool OnlineMode { get; set; }
        public override bool WriteProtected { get; set; }

        public ushort Interval { get; set; }

        public byte NetId { get; set; }
        public byte Address { get; set; }
        public Amb8626Channel Channel { get; set; }
        public byte UserAdjustCount { get; set; }
        public byte FactoryAdjustCount { get; set; }

        public float ADCOffsetFactory { get; set; }

        public float ADCAdjustPoint1 { get; set; }
        public float ADCOffsetPoint1 { get; set; }

        public float ADCAdjustPoint2 { get; set; }
        public float ADCOffsetPoint2 { get; set; }

        public float ADCAdjustBattery { get; set; }

        public uint EnergyCounter { get; set; }

        /// <summary>
        /// The header, flags, Interval and RF addressing bytes are read exactly as in the mini
        /// logger decoder.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                DeviceType = (DeviceType)ms.ReadBYTE();
                PropertyId = ms.ReadUShort();
                FirmwareId = (FirmwareID)ms.ReadUShort();
                FirmwareVersion = ms.ReadUShort();
                OnlineMode = ms.ReadBool();
                WriteProtected = ms.ReadBool();

                Interval = ms.ReadUShort();
                NetId = ms.ReadBYTE();
                Address = ms.ReadBYTE();
                Channel = (Amb8626Channel)ms.ReadBYTE();
                UserAdjustCount = ms.ReadBYTE();
                FactoryAdjustCount = ms.ReadBYTE();
                // This byte is discarded; without the read, the float slots that follow would be
                // read one byte early.
                ms.ReadBYTE();

                // This float slot is read but not stored, which advances the stream to
                // ADCOffsetFactory.
                ms.ReadFloat();

                ADCOffsetFactory = ms.ReadFloat();

                ADCAdjustPoint1 = ms.ReadFloat();
                ADCOffsetPoint1 = ms.ReadFloat();

                ADCAdjustPoint2 = ms.ReadFloat();
                ADCOffsetPoint2 = ms.ReadFloat();

                // Two more float slots are read without being stored. Both reads are needed so the
                // four-byte battery slot is found in its place.
                ms.ReadFloat();

                ms.ReadFloat();

                // The same four bytes set both ADCAdjustBattery, as a float, and EnergyCounter, as
                // an unsigned integer, via BitConverter in host byte order.
                var d = ms.ReadByteArray(4);
                ADCAdjustBattery = BitConverter.ToSingle(d);

                EnergyCounter = BitConverter.ToUInt32(d);
            }
        }
    }

    /// <summary>
    /// This is the status 2 variant. It reads the status 1 layout, then an ADC offset, skips a
    /// float and two ushorts, and ends with the PCB temperature offset and value.
    /// </summary>
    [RfReadCommand(RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfMiniLoggerAdc, 2)]
    public class StatusData_RfMiniLoggerAdc_V2 : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer,
        IStatusData_Rf, IStatusData_ADCAdj, IStatusData_BatAdj, IStatusData_NTCAdjAdcOffset, IStatusData_PCBTemp
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PropertyId { get; set; }
        public override FirmwareID FirmwareId { get; set; }
        public override ushort FirmwareVersion { get; set; }

        public bool OnlineMode { get; set; }
        public override bool WriteProtected { get; set; }

        public ushort Interval { get; set; }

        public byte NetId { get; set; }
        public byte Address { get; set; }
        public Amb8626Channel Channel { get; set; }
        public byte UserAdjustCount { get; set; }
        public byte FactoryAdjustCount { get; set; }

        public float ADCOffsetFactory { get; set; }

        public float ADCAdjustPoint1 { get; set; }
        public float ADCOffsetPoint1 { get; set; }

        public float ADCAdjustPoint2 { get; set; }
        public float ADCOffsetPoint2 { get; set; }

        public float ADCAdjustBattery { get; set; }

        public uint EnergyCounter { get; set; }

        public short ADCAdjustOffset { get; set; }

        public short PcbTempOffset { get; set; }

        public float PcbTemp { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                DeviceType = (DeviceType)ms.ReadBYTE();
                PropertyId = ms.ReadUShort();
                FirmwareId = (FirmwareID)ms.ReadUShort();
                FirmwareVersion = ms.ReadUShort();
                OnlineMode = ms.ReadBool();
                WriteProtected = ms.ReadBool();

                Interval = ms.ReadUShort();
                NetId = ms.ReadBYTE();
                Address = ms.ReadBYTE();
                Channel = (Amb8626Channel)ms.ReadBYTE();
                UserAdjustCount = ms.ReadBYTE();
                FactoryAdjustCount = ms.ReadBYTE();
                // This byte is skipped, and the read keeps the floats after it aligned.
                ms.ReadBYTE();

                // A float slot is read and dropped here, as in the status 1 decoder.
                ms.ReadFloat();

                ADCOffsetFactory = ms.ReadFloat();

                ADCAdjustPoint1 = ms.ReadFloat();
                ADCOffsetPoint1 = ms.ReadFloat();

                ADCAdjustPoint2 = ms.ReadFloat();
                ADCOffsetPoint2 = ms.ReadFloat();

                ms.ReadFloat();

                ms.ReadFloat();

                var d = ms.ReadByteArray(4);
                ADCAdjustBattery = BitConverter.ToSingle(d);

                EnergyCounter = BitConverter.ToUInt32(d);

                // This signed offset is read only in the status 2 answer.
                ADCAdjustOffset = ms.ReadShort();
                // A float and two ushorts are read and dropped here; removing any of these reads
                // would make PcbTempOffset and PcbTemp come from the wrong bytes.
                ms.ReadFloat();
                ms.ReadUShort();
                ms.ReadUShort();

                PcbTempOffset = ms.ReadShort();
                PcbTemp = ms.ReadFloat();
            }
        }
    }
}

/*
 * Decodes the RF-only status answers of the mini logger firmware, with one class for each status
 * number in the attributes, 1 and 2. Both read the same header, RF addressing bytes, adjust
 * counters and a run of NTC and ADC adjustment floats. The class for 2 then reads offset, count
 * and PCB temperature fields that follow that common part. Each DeserializeReadAnswer reads one
 * MemoryStream front to back, and the shared part is read by repeated code in both methods.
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
    [FirmwareIdStatusIdIdentify(FirmwareID.RfMiniLogger, 1)]
    public class StatusData_RfMiniLogger : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer,
        IStatusData_Rf,  
        IStatusData_NTCAdj, IStatusData_BatAdj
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

        public float ADCAdjust510k { get; set; }

        public float NTCOffsetFactory { get; set; }

        public float NTCAdjustPoint1 { get; set; }
        public float NTCOffsetPoint1 { get; set; }

        public float NTCAdjustPoint2 { get; set; }
        public float NTCOffsetPoint2 { get; set; }

        public float ADCAdjust1k { get; set; }

        public float ADCAdjust30k { get; set; }

        public float ADCAdjustBattery { get; set; }

        public uint EnergyCounter { get; set; }

        /// <summary>
        /// After the header and flags come Interval, the RF addressing bytes and the two adjust
        /// counters, then a fixed run of float slots.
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
                // The channel byte is cast to Amb8626Channel without a range check, so an unknown
                // value passes through.
                Channel = (Amb8626Channel)ms.ReadBYTE();
                UserAdjustCount = ms.ReadBYTE();
                FactoryAdjustCount = ms.ReadBYTE();
                // This byte is read and discarded. Dropping the read would shift every later field
                // by one byte.
                ms.ReadBYTE();

                ADCAdjust510k = ms.ReadFloat();

                NTCOffsetFactory = ms.ReadFloat();

                NTCAdjustPoint1 = ms.ReadFloat();
                NTCOffsetPoint1 = ms.ReadFloat();

                NTCAdjustPoint2 = ms.ReadFloat();
                NTCOffsetPoint2 = ms.ReadFloat();

                ADCAdjust1k = ms.ReadFloat();

                ADCAdjust30k = ms.ReadFloat();

                // These four bytes are read as a raw array and interpreted twice, as a float for
                // ADCAdjustBattery and as an unsigned integer for EnergyCounter. BitConverter uses
                // the host byte order, and both properties hold the same bits: a battery value of
                // 1.0f gives an EnergyCounter of 0x3F800000.
                var d = ms.ReadByteArray(4);
                ADCAdjustBattery = BitConverter.ToSingle(d);

                EnergyCounter = BitConverter.ToUInt32(d);
            }
        }
    }

    /// <summary>
    /// Handles status number 2 of the same firmware. Its answer begins with the status 1 layout and
    /// then adds an ADC offset, a second 1k adjust value, two counts, and the PCB temperature
    /// offset and reading.
    /// </summary>
    [RfReadCommand(RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfMiniLogger, 2)]
    public class StatusData_RfMiniLogger_V2 : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer,
        IStatusData_Rf,
        IStatusData_NTCAdj, IStatusData_BatAdj, IStatusData_NTCAdjAdcOffset, IStatusData_NTCAdj_Additional,
        IStatusData_PCBTemp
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

        public float ADCAdjust510k { get; set; }

        public float NTCOffsetFactory { get; set; }

        public float NTCAdjustPoint1 { get; set; }
        public float NTCOffsetPoint1 { get; set; }

        public float NTCAdjustPoint2 { get; set; }
        public float NTCOffsetPoint2 { get; set; }

        public float ADCAdjust1k { get; set; }

        public float ADCAdjust30k { get; set; }

        public float ADCAdjustBattery { get; set; }

        public uint EnergyCounter { get; set; }

        public short ADCAdjustOffset { get; set; }

        public float ADCAdjust1kUp { get; set; }

        public ushort ADCAdjust1kDownCount { get; set; }

        public ushort ADCAdjust1kUpCount { get; set; }

        public short PcbTempOffset { get; set; }

        public float PcbTemp { get; set; }

        /// <summary>
        /// Reads the shared prefix in the same sequence as the status 1 decoder, including the
        /// skipped byte and the shared four-byte slot, before the extra fields.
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
                // This byte is discarded, but the read is needed so the following floats start at
                // the right offset.
                ms.ReadBYTE();

                ADCAdjust510k = ms.ReadFloat();

                NTCOffsetFactory = ms.ReadFloat();

                NTCAdjustPoint1 = ms.ReadFloat();
                NTCOffsetPoint1 = ms.ReadFloat();

                NTCAdjustPoint2 = ms.ReadFloat();
                NTCOffsetPoint2 = ms.ReadFloat();

                ADCAdjust1k = ms.ReadFloat();

                ADCAdjust30k = ms.ReadFloat();

                // As in the status 1 decoder, one four-byte slot fills both ADCAdjustBattery and
                // EnergyCounter through BitConverter.
                var d = ms.ReadByteArray(4);
                ADCAdjustBattery = BitConverter.ToSingle(d);

                EnergyCounter = BitConverter.ToUInt32(d);

                // Only the status 2 answer has the fields from here on: signed ADC offset, 1k up
                // adjust, down and up counts, PCB temperature offset and PCB temperature.
                ADCAdjustOffset = ms.ReadShort();

                ADCAdjust1kUp = ms.ReadFloat();

                ADCAdjust1kDownCount = ms.ReadUShort();

                ADCAdjust1kUpCount = ms.ReadUShort();

                PcbTempOffset = ms.ReadShort();

                PcbTemp = ms.ReadFloat();
            }
        }

    }
}

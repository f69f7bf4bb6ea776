/*
 * Decodes read-status answers from several RF mini logger firmware kinds into typed status
 * objects, one class per firmware, each marked with the RF read-status command and a firmware
 * attribute. Each class implements DeserializeReadAnswer by wrapping the answer bytes in a
 * MemoryStream and reading fields strictly in sequence, so every value depends on all the reads
 * before it. All five read the same leading fields: device type, property id, firmware id and
 * version, the online and write-protect flags, interval, net id, address and channel. They differ
 * in the block that follows. After the channel, the DI layout lines up read for read with the
 * version 2 light layout, but DI discards most of that block.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Driver.Properties;
using galsaVex.Interfaces;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.Status
{
    #region HT
    /// <summary>
    /// Status for the HT firmware. After the channel it reads a receive-time byte and the energy
    /// counter, then a humidity adjustment block and a temperature adjustment block. Each
    /// adjustment block is two count bytes followed by four floats.
    /// </summary>
    [RfReadCommand(Enums.RfCommand.ReadStatus)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    public class StatusData_RfMiniLoggerIxdalinHT : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer, IStatusData_RfWithReceiveTime, IStatusData_Rf
    {
        /// <summary>
        /// DeviceType, PropertyId and WriteProtected carry no Parameter attribute in these RF
        /// classes, unlike FirmwareId and FirmwareVersion. DeserializeReadAnswer still fills all of
        /// them.
        /// </summary>
        public override Enums.DeviceType DeviceType { get; set; }
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }
        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }

        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 Interval { get; set; }

        [Parameter(Parameters.NetIdRF)]
        public byte NetId { get; set; }

        [Parameter(Parameters.AddressRF)]
        public byte Address { get; set; }

        /// <summary>
        /// DeserializeReadAnswer fills Channel by casting a single byte to the enum. A byte with no
        /// named member still casts without error and keeps its raw number.
        /// </summary>
        [Parameter(Parameters.Channel)]
        public Amb8626Channel Channel { get; set; }

        /// <summary>
        /// Only the HT and BT classes read this byte right after the channel, and only they
        /// implement IStatusData_RfWithReceiveTime. At the same position, the DI layout skips a
        /// byte and the light layouts read UserAdjustCount.
        /// </summary>
        [Parameter(Parameters.ReceiveTime)]
        public Byte ReceiveTime { get; set; }

        // Energie
        [Parameter(Parameters.EnergyCounter)]
        public UInt32 EnergyCounter { get; set; }

        // OffsetEtc
        [Parameter(Parameters.UserAdjustCountHumi)]
        public Byte UserAdjustCountHumi { get; set; }
        /// <summary>
        /// The humidity properties from UserAdjustCountHumi to UserGainHumi are declared in the
        /// same order DeserializeReadAnswer reads them: user count, factory count, factory offset,
        /// factory gain, user offset, user gain.
        /// </summary>
        [Parameter(Parameters.FactoryAdjustCountHumi)]
        public Byte FactoryAdjustCountHumi { get; set; }
        [Parameter(Parameters.FactoryOffsetHumi)]
        public Single FactoryOffsetHumi { get; set; }
        [Parameter(Parameters.FactoryGainHumi)]
        public Single FactoryGainHumi { get; set; }
        [Parameter(Parameters.UserOffsetHumi)]
        public Single UserOffsetHumi { get; set; }
        [Parameter(Parameters.UserGainHumi)]
        public Single UserGainHumi { get; set; }
        [Parameter(Parameters.UserAdjustCountTemp)]
        public Byte UserAdjustCountTemp { get; set; }
        [Parameter(Parameters.FactoryAdjustCountTemp)]
        public Byte FactoryAdjustCountTemp { get; set; }
        [Parameter(Parameters.FactoryOffsetTemp)]
        public Single FactoryOffsetTemp { get; set; }
        [Parameter(Parameters.FactoryGainTemp)]
        public Single FactoryGainTemp { get; set; }
        [Parameter(Parameters.UserOffsetTemp)]
        public Single UserOffsetTemp { get; set; }
        [Parameter(Parameters.UserGainTemp)]
        public Single UserGainTemp { get; set; }


        /// <summary>
        /// Properties are assigned as each field is read, so a read that fails partway leaves the
        /// earlier properties already set. Bytes beyond the last temperature float are left unread
        /// and have no effect.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            // The MemoryStream constructor wraps the caller's array without copying it, and a null
            // array throws ArgumentNullException here, before any property changes.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                // These six header reads come in this order in every class of this file.
                // Reordering or dropping one shifts every later field by that field's width.
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                Interval = stream.ReadUShort(); // Interval
                NetId = stream.ReadBYTE(); // NetID 
                Address = stream.ReadBYTE(); // Address 
                Channel = (Amb8626Channel)stream.ReadBYTE(); // Channel 
                ReceiveTime = stream.ReadBYTE(); // ReceiveTime 
                // EnergyCounter is declared UInt32, but here it is filled through ReadUShort, the
                // call used for Interval, and widened on assignment.
                EnergyCounter = stream.ReadUShort(); // EnergyCounter 

                // Humidity block: two single-byte counts, then four floats. BT makes the same
                // calls in this position for pressure, so both answers consume the same number of
                // bytes.
                UserAdjustCountHumi = stream.ReadBYTE();
                FactoryAdjustCountHumi = stream.ReadBYTE();
                FactoryOffsetHumi = stream.ReadFloat();
                FactoryGainHumi = stream.ReadFloat();
                UserOffsetHumi = stream.ReadFloat();
                UserGainHumi = stream.ReadFloat();

                // The temperature block has the same shape as the block above and is the last
                // field read.
                UserAdjustCountTemp = stream.ReadBYTE();
                FactoryAdjustCountTemp = stream.ReadBYTE();
                FactoryOffsetTemp = stream.ReadFloat();
                FactoryGainTemp = stream.ReadFloat();
                UserOffsetTemp = stream.ReadFloat();
                UserGainTemp = stream.ReadFloat();
            }

        }
    }
    #endregion

    #region Ixdalin BT
    /// <summary>
    /// Status for the BT firmware. Its reads match the HT class call for call, except that the
    /// first adjustment block holds pressure values instead of humidity; the second block is
    /// temperature in both.
    /// </summary>
    [RfReadCommand(Enums.RfCommand.ReadStatus)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    public class StatusData_RfMiniLoggerIxdalinBT : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer, IStatusData_RfWithReceiveTime, IStatusData_Rf
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }
        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }
        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 Interval { get; set; }

        [Parameter(Parameters.NetIdRF)]
        public byte NetId { get; set; }

        [Parameter(Parameters.AddressRF)]
        public byte Address { get; set; }

        [Parameter(Parameters.Channel)]
        public Amb8626Channel Channel { get; set; }

        [Parameter(Parameters.ReceiveTime)]
        public Byte ReceiveTime { get; set; }

        // Energie
        [Parameter(Parameters.EnergyCounter)]
        public UInt32 EnergyCounter { get; set; }

        // OffsetEtc
        [Parameter(Parameters.UserAdjustCountPressure)]
        public Byte UserAdjustCountPressure { get; set; }
        [Parameter(Parameters.FactoryAdjustCountPressure)]
        public Byte FactoryAdjustCountPressure { get; set; }
        [Parameter(Parameters.FactoryOffsetPressure)]
        public Single FactoryOffsetPressure { get; set; }
        [Parameter(Parameters.FactoryGainPressure)]
        public Single FactoryGainPressure { get; set; }
        [Parameter(Parameters.UserOffsetPressure)]
        public Single UserOffsetPressure { get; set; }
        [Parameter(Parameters.UserGainPressure)]
        public Single UserGainPressure { get; set; }
        [Parameter(Parameters.UserAdjustCountTemp)]
        public Byte UserAdjustCountTemp { get; set; }
        [Parameter(Parameters.FactoryAdjustCountTemp)]
        public Byte FactoryAdjustCountTemp { get; set; }
        [Parameter(Parameters.FactoryOffsetTemp)]
        public Single FactoryOffsetTemp { get; set; }
        [Parameter(Parameters.FactoryGainTemp)]
        public Single FactoryGainTemp { get; set; }
        [Parameter(Parameters.UserOffsetTemp)]
        public Single UserOffsetTemp { get; set; }
        [Parameter(Parameters.UserGainTemp)]
        public Single UserGainTemp { get; set; }


        /// <summary>
        /// Each class repeats the header sequence instead of sharing it. A change to the common
        /// fields has to be made in every DeserializeReadAnswer in this file.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                Interval = stream.ReadUShort(); // Interval
                NetId = stream.ReadBYTE(); // NetID 
                Address = stream.ReadBYTE(); // Address 
                Channel = (Amb8626Channel)stream.ReadBYTE(); // Channel 
                ReceiveTime = stream.ReadBYTE(); // ReceiveTime 
                EnergyCounter = stream.ReadUShort(); // EnergyCounter 

                // Pressure block in the same position and with the same widths as the HT humidity
                // block: two count bytes, then factory offset, factory gain, user offset and user
                // gain as floats.
                UserAdjustCountPressure = stream.ReadBYTE();
                FactoryAdjustCountPressure = stream.ReadBYTE();
                FactoryOffsetPressure = stream.ReadFloat();
                FactoryGainPressure = stream.ReadFloat();
                UserOffsetPressure = stream.ReadFloat();
                UserGainPressure = stream.ReadFloat();

                UserAdjustCountTemp = stream.ReadBYTE();
                FactoryAdjustCountTemp = stream.ReadBYTE();
                FactoryOffsetTemp = stream.ReadFloat();
                FactoryGainTemp = stream.ReadFloat();
                UserOffsetTemp = stream.ReadFloat();
                UserGainTemp = stream.ReadFloat();
            }
        }
    }
    #endregion

    #region DI

    /// <summary>
    /// Status for the DI firmware. Of the block after the channel it keeps only the shared
    /// battery/energy field and the PCB temperature pair, and it implements the battery-adjust and
    /// PCB-temperature interfaces but not the receive-time one.
    /// </summary>
    [RfReadCommand(Enums.RfCommand.ReadStatus)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    public class StatusData_RfMiniLoggerDi : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer, IStatusData_Rf, IStatusData_BatAdj, IStatusData_PCBTemp
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }
        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }

        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 Interval { get; set; }

        [Parameter(Parameters.NetIdRF)]
        public Byte NetId { get; set; }

        [Parameter(Parameters.AddressRF)]
        public Byte Address { get; set; }

        [Parameter(Parameters.Channel)]
        public Amb8626Channel Channel { get; set; }

        /// <summary>
        /// ADCAdjustBattery takes its four bytes from the same field as EnergyCounter.
        /// DeserializeReadAnswer decodes one four-byte read both as a float and as a UInt32.
        /// </summary>
        [Parameter(Parameters.ADCAdjustBattery)]
        public Single ADCAdjustBattery { get; set; }

        [Parameter(Parameters.EnergyCounter)]
        public UInt32 EnergyCounter { get; set; }

        /// <summary>
        /// This is a signed 16-bit offset read just before PcbTemp, which is the last field of the
        /// answer.
        /// </summary>
        [Parameter(Parameters.PcbTempOffset)]
        public Int16 PcbTempOffset { get; set; }

        [AllowRedistribution]
        [Parameter(Parameters.PcbTemp)]
        public Single PcbTemp { get; set; }


        /// <summary>
        /// Reads the common header, skips three bytes and eight floats, decodes battery and energy
        /// from one shared field, skips four reserve fields, then reads the PCB temperature pair.
        /// These skip sizes match the version 2 light layout, so PcbTempOffset and PcbTemp sit at
        /// the same byte positions in both answers.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                Interval = stream.ReadUShort(); // Interval
                NetId = stream.ReadBYTE(); // NetID 
                Address = stream.ReadBYTE(); // Address 
                Channel = (Amb8626Channel)stream.ReadBYTE(); // Channel 

                // Spring ersmal das, was dazwischen liegt.
                stream.ReadBYTE();
                // Together with the read just before, these skip three bytes. The light classes
                // read UserAdjustCount, FactoryAdjustCount and their reserve byte in the same
                // positions.
                stream.ReadBYTE();
                stream.ReadBYTE();

                // These eight floats sit where the light classes read ADCAdjust510k, the five NTC
                // values, ADCAdjust1k and ADCAdjust30k. Their values are discarded, but the reads
                // must stay so the stream advances.
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();
                stream.ReadFloat();

                {
                    // The field is consumed once, and BitConverter interprets the same bytes twice
                    // from offset 0. For example, bytes 00 00 80 3F on a little-endian host give
                    // ADCAdjustBattery 1.0 and EnergyCounter 1065353216.
                    var bytes = stream.ReadByteArray(4);
                    ADCAdjustBattery = BitConverter.ToSingle(bytes, 0);
                    EnergyCounter = BitConverter.ToUInt32(bytes, 0);
                }

                // The short, float and two ushorts skipped here occupy the positions where the
                // version 2 light class reads ADCAdjustOffset, ADCAdjust1kUp, ADCAdjust1kDownCount
                // and ADCAdjust1kUpCount.
                stream.ReadShort(); //---> Reservefelder 8 Byte in App eingebaut
                stream.ReadFloat();
                stream.ReadUShort();
                stream.ReadUShort();

                // The PCB temperature pair ends the DI answer, and nothing after PcbTemp is read.
                PcbTempOffset = stream.ReadShort();
                PcbTemp = stream.ReadFloat();

            }
        }
    }
    #endregion

    #region Light

    /// <summary>
    /// Version 1 of the light status. Both light classes name the same firmware id in their
    /// attribute and differ only in its second argument: 1 here and 2 on
    /// StatusData_RfMiniLoggerLight_V2. This answer ends after the shared battery/energy field.
    /// </summary>
    [RfReadCommand(Enums.RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.RfMiniLoggerLight, 1)]
    public class StatusData_RfMiniLoggerLight : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer, IStatusData_Rf, IStatusData_NTCAdj, IStatusData_BatAdj
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }
        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }

        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 Interval { get; set; }

        [Parameter(Parameters.NetIdRF)]
        public Byte NetId { get; set; }

        [Parameter(Parameters.AddressRF)]
        public Byte Address { get; set; }

        [Parameter(Parameters.Channel)]
        public Amb8626Channel Channel { get; set; }

        /// <summary>
        /// The two adjustment counts are reported under the KanalC520 parameter ids and read as
        /// single bytes directly after the channel.
        /// </summary>
        [Parameter(Parameters.KanalC520_AdjustCountUser)]
        public Byte UserAdjustCount { get; set; }

        [Parameter(Parameters.KanalC520_AdjustCountFactory)]
        public Byte FactoryAdjustCount { get; set; }

        [Parameter(Parameters.ADCAdjust510k)]
        public Single ADCAdjust510k { get; set; }


        [Parameter(Parameters.NTCOffsetFactory)]
        public Single NTCOffsetFactory { get; set; }

        [Parameter(Parameters.NTCAdjustPoint1)]
        public Single NTCAdjustPoint1 { get; set; }

        [Parameter(Parameters.NTCOffsetPoint1)]
        public Single NTCOffsetPoint1 { get; set; }

        [Parameter(Parameters.NTCAdjustPoint2)]
        public Single NTCAdjustPoint2 { get; set; }

        [Parameter(Parameters.NTCOffsetPoint2)]
        public Single NTCOffsetPoint2 { get; set; }

        [Parameter(Parameters.ADCAdjust1k)]
        public Single ADCAdjust1k { get; set; }

        [Parameter(Parameters.ADCAdjust30k)]
        public Single ADCAdjust30k { get; set; }

        /// <summary>
        /// ADCAdjustBattery is decoded from the same four bytes as EnergyCounter, so the two always
        /// carry the same bit pattern.
        /// </summary>
        [Parameter(Parameters.ADCAdjustBattery)]
        public Single ADCAdjustBattery { get; set; }

        [Parameter(Parameters.EnergyCounter)]
        public UInt32 EnergyCounter { get; set; }


        /// <summary>
        /// Layout after the channel: two count bytes, one reserve byte, ADCAdjust510k, the five NTC
        /// floats, ADCAdjust1k and ADCAdjust30k, then the shared four-byte battery/energy field.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                Interval = stream.ReadUShort(); // Interval
                NetId = stream.ReadBYTE(); // NetID 
                Address = stream.ReadBYTE(); // Address 
                Channel = (Amb8626Channel)stream.ReadBYTE(); // Channel 

                UserAdjustCount = stream.ReadBYTE(); // UserAdjustCount
                FactoryAdjustCount = stream.ReadBYTE(); // FactoryAdjustCount

                // The reserve byte is read and dropped so that ADCAdjust510k starts at the
                // following byte. Removing this read would shift every float after it by one byte.
                stream.ReadBYTE(); // <<<<<<< reservefeld

                ADCAdjust510k = stream.ReadFloat();// ADCAdjust510k

                // NTC values are read in declaration order: factory offset first, then the adjust
                // and offset pair for point 1, then the pair for point 2.
                NTCOffsetFactory = stream.ReadFloat();
                NTCAdjustPoint1 = stream.ReadFloat();
                NTCOffsetPoint1 = stream.ReadFloat();
                NTCAdjustPoint2 = stream.ReadFloat();
                NTCOffsetPoint2 = stream.ReadFloat();

                ADCAdjust1k = stream.ReadFloat(); // ADCAdjust1k
                ADCAdjust30k = stream.ReadFloat(); // ADCAdjust30k

                {
                    // The same single four-byte read as in DI: one field yields both the battery
                    // float and the energy counter.
                    var bytes = stream.ReadByteArray(4);
                    ADCAdjustBattery = BitConverter.ToSingle(bytes, 0);
                    EnergyCounter = BitConverter.ToUInt32(bytes, 0);
                }

            }
        }
    }

    /// <summary>
    /// Version 2 of the light status. Its reads up to the shared battery/energy field are identical
    /// to version 1, and it then reads six more fields. These back the NTC ADC-offset,
    /// additional-NTC and PCB-temperature interfaces this class implements.
    /// </summary>
    [RfReadCommand(Enums.RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.RfMiniLoggerLight, 2)]
    public class StatusData_RfMiniLoggerLight_V2 : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer, IStatusData_Rf, IStatusData_NTCAdj, IStatusData_BatAdj, IStatusData_NTCAdjAdcOffset, IStatusData_NTCAdj_Additional, IStatusData_PCBTemp
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }
        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }

        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 Interval { get; set; }

        [Parameter(Parameters.NetIdRF)]
        public Byte NetId { get; set; }

        [Parameter(Parameters.AddressRF)]
        public Byte Address { get; set; }

        [Parameter(Parameters.Channel)]
        public Amb8626Channel Channel { get; set; }

        [Parameter(Parameters.KanalC520_AdjustCountUser)]
        public Byte UserAdjustCount { get; set; }

        [Parameter(Parameters.KanalC520_AdjustCountFactory)]
        public Byte FactoryAdjustCount { get; set; }

        [Parameter(Parameters.ADCAdjust510k)]
        public Single ADCAdjust510k { get; set; }


        [Parameter(Parameters.NTCOffsetFactory)]
        public Single NTCOffsetFactory { get; set; }

        [Parameter(Parameters.NTCAdjustPoint1)]
        public Single NTCAdjustPoint1 { get; set; }

        [Parameter(Parameters.NTCOffsetPoint1)]
        public Single NTCOffsetPoint1 { get; set; }

        [Parameter(Parameters.NTCAdjustPoint2)]
        public Single NTCAdjustPoint2 { get; set; }

        [Parameter(Parameters.NTCOffsetPoint2)]
        public Single NTCOffsetPoint2 { get; set; }

        [Parameter(Parameters.ADCAdjust1k)]
        public Single ADCAdjust1k { get; set; }

        [Parameter(Parameters.ADCAdjust30k)]
        public Single ADCAdjust30k { get; set; }

        [Parameter(Parameters.ADCAdjustBattery)]
        public Single ADCAdjustBattery { get; set; }

        [Parameter(Parameters.EnergyCounter)]
        public UInt32 EnergyCounter { get; set; }


        /// <summary>
        /// The four properties from ADCAdjustOffset to ADCAdjust1kUpCount are read in this order
        /// after the battery/energy field: a signed short, a float and two unsigned shorts.
        /// </summary>
        [Parameter(Parameters.ADCAdjustOffset)]

        public Int16 ADCAdjustOffset { get; set; }

        [Parameter(Parameters.ADCAdjust1kUp)]
        public Single ADCAdjust1kUp { get; set; }

        [Parameter(Parameters.ADCAdjust1kDownCount)]
        public UInt16 ADCAdjust1kDownCount { get; set; }

        [Parameter(Parameters.ADCAdjust1kUpCount)]
        public UInt16 ADCAdjust1kUpCount { get; set; }

        [Parameter(Parameters.PcbTempOffset)]
        public Int16 PcbTempOffset { get; set; }

        [AllowRedistribution]
        [Parameter(Parameters.PcbTemp)]
        public Single PcbTemp { get; set; }


        /// <summary>
        /// Everything up to the battery/energy field repeats the version 1 reads, so a change there
        /// must be made in both light classes.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                Interval = stream.ReadUShort(); // Interval
                NetId = stream.ReadBYTE(); // NetID 
                Address = stream.ReadBYTE(); // Address 
                Channel = (Amb8626Channel)stream.ReadBYTE(); // Channel 

                UserAdjustCount = stream.ReadBYTE(); // UserAdjustCount
                FactoryAdjustCount = stream.ReadBYTE(); // FactoryAdjustCount

                stream.ReadBYTE(); // <<<<<<< reservefeld

                ADCAdjust510k = stream.ReadFloat();// ADCAdjust510k

                NTCOffsetFactory = stream.ReadFloat();
                NTCAdjustPoint1 = stream.ReadFloat();
                NTCOffsetPoint1 = stream.ReadFloat();
                NTCAdjustPoint2 = stream.ReadFloat();
                NTCOffsetPoint2 = stream.ReadFloat();

                ADCAdjust1k = stream.ReadFloat(); // ADCAdjust1k
                ADCAdjust30k = stream.ReadFloat(); // ADCAdjust30k

                {
                    var bytes = stream.ReadByteArray(4);
                    ADCAdjustBattery = BitConverter.ToSingle(bytes, 0);
                    EnergyCounter = BitConverter.ToUInt32(bytes, 0);
                }

                // These four fields and the PCB pair follow the shared field. The DI class reads
                // the same positions but keeps only PcbTempOffset and PcbTemp.
                ADCAdjustOffset = stream.ReadShort();
                ADCAdjust1kUp = stream.ReadFloat();
                ADCAdjust1kDownCount = stream.ReadUShort();
                ADCAdjust1kUpCount = stream.ReadUShort();
                PcbTempOffset = stream.ReadShort();
                PcbTemp = stream.ReadFloat();
            }
        }
    }
    #endregion

}

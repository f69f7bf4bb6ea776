/*
 * Parses the Wifi logger HCD status answer into flat properties: firmware identity, logging state,
 * memory use, the connected Wi-Fi, the MAC address, and warning and alarm limits for two inputs.
 * DeserializeReadAnswer reads every field in one fixed sequence from a single stream, so the
 * position of each read must match the device layout exactly. The four alarm-limit objects come
 * from their initializers and are filled in place during parsing.
 */
using System;
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(ModBusCommand.ReadStatus)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class StatusData_WifiLoggerHCD : StatusData, IStatusData_OnlineMode, IStatusData_Log, IStatusData_DeviceTime, IStatusData_DeviceTypeFlags, IStatusData_AlarmLimitDisplayInput1, IStatusData_AlarmLimitDisplayInput2, IStatusData_ConnectedWifi, IStatusData_MAC, IDeserializeReadAnswer
    {
        /// <summary>
        /// DeviceType always reports Unknown, and any assignment is discarded; the type bits read
        /// from the device are kept in DeviceTypeFlags.
        /// </summary>
        public override DeviceType DeviceType
        {
            get => DeviceType.Unknown;
            set { }
        }

        public DeviceTypeFlags DeviceTypeFlags { get; set; }
        /// <summary>
        /// Exposes the flags as a plain int, holding the same bits that were read from the stream.
        /// </summary>
        public int DeviceTypeFlagsNumeric => (int)DeviceTypeFlags;
        public override ushort PropertyId { get; set; }
        public override FirmwareID FirmwareId { get; set; }
        public override ushort FirmwareVersion { get; set; }
        public bool OnlineMode { get; set; }
        public override bool WriteProtected { get; set; }
        public ushort LogInterval { get; set; }
        public DateTime DeviceTime { get; set; }
        public DateTime FirstEntry { get; set; }
        public DateTime LastEntry { get; set; }
        public uint UsedMemory { get; set; }
        public uint TotalMemory { get; set; }
        /// <summary>
        /// These four must be non-null when DeserializeReadAnswer runs, since parsing sets their
        /// properties and does not assign new objects.
        /// </summary>
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Warning { get; set; } = new StatusData_AlarmLimitDisplay();
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Alarm { get; set; } = new StatusData_AlarmLimitDisplay();
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput2Warning { get; set; } = new StatusData_AlarmLimitDisplay();
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput2Alarm { get; set; } = new StatusData_AlarmLimitDisplay();
        public string ConnectedWifiSsid { get; set; }
        public PhysicalAddress MAC { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using var memoryStream = new MemoryStream(data);

            // The first field is read as an int and cast to the flags enum; the cast keeps every
            // bit, including bits with no named flag.
            DeviceTypeFlags = (DeviceTypeFlags)memoryStream.ReadInt();
            PropertyId = memoryStream.ReadUShort();
            FirmwareId = (FirmwareID)memoryStream.ReadUShort();
            FirmwareVersion = memoryStream.ReadUShort();
            OnlineMode = memoryStream.ReadBool();
            WriteProtected = memoryStream.ReadBool();
            LogInterval = memoryStream.ReadUShort();
            // The device time and the first and last log entry times are three date-times read
            // back to back.
            DeviceTime = memoryStream.ReadDateTime();
            FirstEntry = memoryStream.ReadDateTime();
            LastEntry = memoryStream.ReadDateTime();
            UsedMemory = memoryStream.ReadUInt();
            TotalMemory = memoryStream.ReadUInt();
            // Each limit block is one MeasurePointType byte followed by low, high and hysteresis
            // floats. Each float passes through NullIfnDef and then Limit, with the int range as
            // bounds.
            AlarmLimitDisplayInput1Warning.MeasurePointType = (MeasurePointType)memoryStream.ReadBYTE();
            AlarmLimitDisplayInput1Warning.LowAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput1Warning.HighAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput1Warning.Hysterese = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);

            AlarmLimitDisplayInput1Alarm.MeasurePointType = (MeasurePointType)memoryStream.ReadBYTE();
            AlarmLimitDisplayInput1Alarm.LowAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput1Alarm.HighAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput1Alarm.Hysterese = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            // The SSID and MAC sit between the input 1 and input 2 limit blocks, so the input 2
            // blocks are read only after them; the SSID is read with a fixed length of 32.
            ConnectedWifiSsid = memoryStream.ReadString(32);
            MAC = memoryStream.ReadMAC();
            // Input 2 uses the same four-field block layout as input 1, warning block first, then
            // alarm block.
            AlarmLimitDisplayInput2Warning.MeasurePointType = (MeasurePointType)memoryStream.ReadBYTE();
            AlarmLimitDisplayInput2Warning.LowAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput2Warning.HighAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput2Warning.Hysterese = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);

            AlarmLimitDisplayInput2Alarm.MeasurePointType = (MeasurePointType)memoryStream.ReadBYTE();
            AlarmLimitDisplayInput2Alarm.LowAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput2Alarm.HighAlarm = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
            AlarmLimitDisplayInput2Alarm.Hysterese = memoryStream.ReadFloat().NullIfnDef().Limit(int.MinValue, int.MaxValue);
        }
    }
}

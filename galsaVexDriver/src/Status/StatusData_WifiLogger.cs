/*
 * Decodes the WiFi logger's read-status answer into properties in stream order. The answer starts
 * with an int of device type flags instead of a device-type byte. It goes on with the log
 * interval, three timestamps, memory usage and two alarm-limit sets for input 1, and ends with the
 * connected SSID and the MAC address. The alarm values go into the two
 * StatusData_AlarmLimitDisplay objects created with the instance.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Driver.Properties;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    public class StatusData_WifiLogger : StatusData, IStatusData_OnlineMode, IStatusData_Log, IStatusData_DeviceTime, IStatusData_DeviceTypeFlags, IStatusData_AlarmLimitDisplayInput1, IStatusData_ConnectedWifi, IStatusData_MAC, IDeserializeReadAnswer
    {
        /// <summary>
        /// DeviceType always returns Unknown, and its setter discards any value. The device's type
        /// is carried by DeviceTypeFlags instead.
        /// </summary>
        [Parameter(Parameters.DeviceType)]
        public override Enums.DeviceType DeviceType { get { return Enums.DeviceType.Unknown; } set { } }

        [Parameter(Parameters.DeviceTypeFlags)]
        public Enums.DeviceTypeFlags DeviceTypeFlags { get; set; }

        /// <summary>
        /// Returns the flags cast to int. With no setter or backing field, it always follows the
        /// current DeviceTypeFlags.
        /// </summary>
        public int DeviceTypeFlagsNumeric
        {
            get { return (int)DeviceTypeFlags; }
        }

        [Parameter(Parameters.PropertyId)]
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }

        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.OnlineMode)]
        public bool OnlineMode { get; set; }

        [Parameter(Parameters.WriteProtected)]
        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.Interval)]
        public UInt16 LogInterval { get; set; }

        [Parameter(Parameters.DeviceDateTime)]
        public DateTime DeviceTime { get; set; }

        [Parameter(Parameters.FirstEntry)]
        public DateTime FirstEntry { get; set; }

        [Parameter(Parameters.LastEntry)]
        public DateTime LastEntry { get; set; }

        [Parameter(Parameters.UsedMemory)]
        public UInt32 UsedMemory { get; set; }

        [Parameter(Parameters.TotalMemory)]
        public UInt32 TotalMemory { get; set; }

        /// <summary>
        /// Both alarm-limit objects exist from construction, so DeserializeReadAnswer can assign
        /// their members directly. If a caller sets either one to null beforehand, those
        /// assignments throw NullReferenceException.
        /// </summary>
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Warning { get; set; } = new StatusData_AlarmLimitDisplay();
        public IStatusData_AlarmLimitDisplay AlarmLimitDisplayInput1Alarm { get; set; } = new StatusData_AlarmLimitDisplay();

        [Parameter(Parameters.ConnectedWifiSsid)]
        public String ConnectedWifiSsid { get; set; }

        [Parameter(Parameters.MAC)]
        public PhysicalAddress MAC { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                // The flags are read with ReadInt rather than a single byte, so each later field
                // sits at a different offset than in the byte-typed headers of the other status
                // classes.
                DeviceTypeFlags = (Enums.DeviceTypeFlags)stream.ReadInt(); // DeviceTypeFlags
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                LogInterval = stream.ReadUShort();
                // All three timestamps use ReadDateTime. The gateway class reads its device time
                // with ReadDateTimeWithMilis instead.
                DeviceTime = stream.ReadDateTime();
                FirstEntry = stream.ReadDateTime();
                LastEntry = stream.ReadDateTime();
                UsedMemory = stream.ReadUInt();
                TotalMemory = stream.ReadUInt();

                // Each alarm set is a measure-point byte followed by three floats. Each float
                // passes through NullIfnDef and then Limit with Int32.MinValue, Int32.MaxValue and
                // null before assignment. The warning set comes before the alarm set.
                AlarmLimitDisplayInput1Warning.MeasurePointType = (Enums.MeasurePointType)stream.ReadBYTE();
                AlarmLimitDisplayInput1Warning.LowAlarm = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);
                AlarmLimitDisplayInput1Warning.HighAlarm = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);
                AlarmLimitDisplayInput1Warning.Hysterese = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);

                AlarmLimitDisplayInput1Alarm.MeasurePointType = (Enums.MeasurePointType)stream.ReadBYTE();
                AlarmLimitDisplayInput1Alarm.LowAlarm = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);
                AlarmLimitDisplayInput1Alarm.HighAlarm = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);
                AlarmLimitDisplayInput1Alarm.Hysterese = stream.ReadFloat().NullIfnDef().Limit(Int32.MinValue, Int32.MaxValue, null);

                // ReadString is given a width of 32 for the SSID, and the MAC is the last field
                // read.
                ConnectedWifiSsid = stream.ReadString(32);
                MAC = stream.ReadMAC();
            }
        }
    }
}

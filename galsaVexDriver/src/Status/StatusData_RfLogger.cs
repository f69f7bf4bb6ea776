/*
 * Decodes the status answer of the RF logger firmwares, standard and PT100, into typed properties,
 * under both Modbus and RF read-status attributes. The layout matches the LAN logger status
 * classes: header, two flags, log interval, three timestamps and two memory counters. All of it is
 * read front to back from one MemoryStream.
 */
using System;
using System.IO;
using galsaVex.Interfaces;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(ModBusCommand.ReadStatus)]
    [RfReadCommand(RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfLogger, 1)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfLoggerPT100, 1)]
    public class StatusData_RfLogger : StatusData, IStatusData_Log, IStatusData_OnlineMode, IStatusData_DeviceTime, IDeserializeReadAnswer
    {
        public override DeviceType DeviceType { get; set; }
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
        /// The using block disposes the stream once the last field is read; bytes left after
        /// TotalMemory are ignored.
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
                // From here on come the logging fields in order: interval, device time, first
                // entry, last entry, used memory and total memory.
                LogInterval = ms.ReadUShort();
                DeviceTime = ms.ReadDateTime();
                FirstEntry = ms.ReadDateTime();
                LastEntry = ms.ReadDateTime();
                UsedMemory = ms.ReadUInt();
                TotalMemory = ms.ReadUInt();
            }
        }
    }
}

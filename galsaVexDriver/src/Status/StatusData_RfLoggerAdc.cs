/*
 * Decodes the status answer of the RF logger ADC firmware, which carries both the Modbus and the
 * RF read-status attributes. Its layout and reading order match the RF logger status class field
 * for field. Only the firmware ID named in the attribute differs.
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
    [FirmwareIdStatusIdIdentify(FirmwareID.RfLoggerAdc, 1)]
    public class StatusData_RfLoggerAdc : StatusData, IStatusData_Log, IStatusData_OnlineMode, IStatusData_DeviceTime, IDeserializeReadAnswer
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
        /// Reads in sequence from a new MemoryStream over the answer. Each property's position is
        /// therefore fixed by the reads before it, and one changed read shifts all later ones.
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
                LogInterval = ms.ReadUShort();
                DeviceTime = ms.ReadDateTime();
                FirstEntry = ms.ReadDateTime();
                LastEntry = ms.ReadDateTime();
                // UsedMemory is read before TotalMemory; swapping these two reads would exchange
                // their values.
                UsedMemory = ms.ReadUInt();
                TotalMemory = ms.ReadUInt();
            }
        }
    }
}

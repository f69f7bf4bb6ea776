/*
 * Decodes the status answer of the RF display firmware. The class carries both a Modbus and an RF
 * read-status attribute. After the shared header and the two flags, the answer holds only the
 * device time.
 */
using System;
using System.IO;
using galsaVex.Interfaces;
using galsaVex.Enums;
using galsaVex.Attributes;


namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(ModBusCommand.ReadStatus)]
    [RfReadCommand(RfCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(FirmwareID.RfDisplay, 1)]
    public class StatusData_RfDisplay : StatusData, IStatusData_OnlineMode, IStatusData_DeviceTime, IDeserializeReadAnswer
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PropertyId { get; set; }
        public override FirmwareID FirmwareId { get; set; }
        public override ushort FirmwareVersion { get; set; }

        public bool OnlineMode { get; set; }
        public override bool WriteProtected { get; set; }
        public DateTime DeviceTime { get; set; }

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
                // This field is decoded with ReadDateTimeWithMilis. The logger status classes use
                // ReadDateTime for their timestamps instead.
                DeviceTime = ms.ReadDateTimeWithMilis();
            }
        }
    }
}

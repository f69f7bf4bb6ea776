/*
 * Holds the stand-alone gateway's status and converts it in both directions. DeserializeReadAnswer
 * reads an answer into properties, and SerializeWriteParameter writes the same fields in the same
 * order. Unlike the RF classes, every property here, DeviceType and PropertyId included, carries a
 * Parameter attribute.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Driver.Properties;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.StandAloneGateway, 1)]
    public class StatusData_SAG : StatusData, IStatusData_DeviceTime, IStatusData_OnlineMode, IStatusData_SAG, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        [Parameter(Parameters.DeviceType)]
        public override Enums.DeviceType DeviceType { get; set; }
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

        [Parameter(Parameters.DeviceDateTime)]
        public DateTime DeviceTime { get; set; }

        [Parameter(Parameters.ModuleConnected)]
        public Boolean ModuleConnected { get; set; }

        [Parameter(Parameters.DeviceCount)]
        public UInt16 DeviceCount { get; set; }

        /// <summary>
        /// Reads the common header, then the device time through ReadDateTimeWithMilis, the
        /// module-connected flag and the device count. There is no length check, and trailing bytes
        /// are not read.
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

                DeviceTime = stream.ReadDateTimeWithMilis();
                ModuleConnected = stream.ReadBool();
                DeviceCount = stream.ReadUShort();
            }
        }

        /// <summary>
        /// Writes the fields in the order DeserializeReadAnswer reads them. The casts narrow
        /// DeviceType to a byte and FirmwareId to UInt16, the widths used when reading, so any
        /// change to either method needs the matching change in the other.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                stream.Write((byte)DeviceType);
                stream.Write(PropertyId);

                stream.Write((UInt16)FirmwareId);
                stream.Write(FirmwareVersion);

                stream.Write(OnlineMode);
                stream.Write(WriteProtected);

                stream.WriteDateTimeWithMilis(DeviceTime);
                stream.Write(ModuleConnected);
                stream.Write(DeviceCount);

                // ToArray returns a new array of the written bytes, which stays valid after the
                // using block disposes the stream.
                return stream.ToArray();
            }
        }
    }

}

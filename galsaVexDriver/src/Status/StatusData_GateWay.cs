/*
 * Status record for the LanGateway firmware that decodes the shared header, an online flag and the
 * device clock from a ReadStatus answer.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.LanGateway, 1)]
    public class StatusData_GateWay : StatusData, IStatusData_OnlineMode, IStatusData_DeviceTime, IDeserializeReadAnswer
    {
        public override Enums.DeviceType DeviceType { get; set; }

        public override ushort PropertyId { get; set; }

        public override Enums.FirmwareID FirmwareId { get; set; }

        public override ushort FirmwareVersion { get; set; }

        /// <summary>
        /// Gerät ist in logging, oder geht in den ConfigMode
        /// </summary>
        public bool OnlineMode { get; set; }

        public override bool WriteProtected { get; set; }

        /// <summary>
        /// UTC
        /// </summary>
        public DateTime DeviceTime { get; set; }

        /// <summary>
        /// Wire order is the device type byte, property id, firmware id and version, then
        /// OnlineMode before WriteProtected, then the timestamp with milliseconds; swapping any two
        /// reads misaligns all the reads after them.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            PropertyId = st.ReadUShort();
            FirmwareId = (Enums.FirmwareID)st.ReadUShort();
            FirmwareVersion = st.ReadUShort();
            OnlineMode = st.ReadBool();
            WriteProtected = st.ReadBool();
            DeviceTime = st.ReadDateTimeWithMilis();
        }
    }
}

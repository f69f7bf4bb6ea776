/*
 * Status record for the LanDo firmware that decodes the shared header, the online and
 * write-protect flags and the device clock from a ReadStatus answer.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.LanDo, 1)]
    public class StatusData_LanDo : StatusData, IStatusData_OnlineMode, IStatusData_DeviceTime, IDeserializeReadAnswer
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

        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            PropertyId = st.ReadUShort();
            FirmwareId = (Enums.FirmwareID)st.ReadUShort();
            FirmwareVersion = st.ReadUShort();
            OnlineMode = st.ReadBool();
            WriteProtected = st.ReadBool();
            // A ushort lies between WriteProtected and the timestamp; it is read and dropped so
            // that the timestamp read starts at the right position, and removing this line would
            // make DeviceTime decode the wrong bytes.
            st.ReadUShort();
            DeviceTime = st.ReadDateTimeWithMilis();
        }
    }
}

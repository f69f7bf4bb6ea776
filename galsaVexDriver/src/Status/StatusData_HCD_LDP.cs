/*
 * Status record for the HCD_LDP firmware that decodes the shared header, a powerup time and the
 * online and write-protect flags from a ReadStatus answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.HCD_LDP, 1)]
    public class StatusData_HCD_LDP : StatusData, IStatusData_OnlineMode, IStatusData_PowerupTimeShort, IDeserializeReadAnswer
    {
        public override Enums.DeviceType DeviceType { get; set; }

        public override ushort PropertyId { get; set; }

        public override Enums.FirmwareID FirmwareId { get; set; }

        public override ushort FirmwareVersion { get; set; }

        public ushort PowerupTime { get; set; }

        /// <summary>
        /// Gerät ist in logging, oder geht in den ConfigMode
        /// </summary>
        public bool OnlineMode { get; set; }

        public override bool WriteProtected { get; set; }

        /// <summary>
        /// The layout matches StatusData_HCD_IC: the header, then PowerupTime as a ushort, then
        /// OnlineMode and WriteProtected in that order, each read continuing from where the
        /// previous one stopped.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            PropertyId = st.ReadUShort();
            FirmwareId = (Enums.FirmwareID)st.ReadUShort();
            FirmwareVersion = st.ReadUShort();
            PowerupTime = st.ReadUShort();
            OnlineMode = st.ReadBool();
            WriteProtected = st.ReadBool();
        }
    }
}

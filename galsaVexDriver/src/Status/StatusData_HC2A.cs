/*
 * Status record used for both the HF3A and HF32A firmware ids. From a ReadStatus answer it decodes
 * the common header, the powerup time, the online and write-protect flags, and six extreme
 * readings.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.HF3A, 1)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.HF32A, 1)]
    public class StatusData_HC2A : StatusData, IStatusData_OnlineMode, IStatusData_SensorLimitExceeded, IStatusData_PowerupTimeShort, IDeserializeReadAnswer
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
        /// The six floats come in max/min pairs: internal temperature first, then sensor
        /// temperature, then sensor humidity.
        /// </summary>
        public float MaxTempInternal { get; set; }

        public float MinTempInternal { get; set; }

        public float MaxTempSensor { get; set; }

        public float MinTempSensor { get; set; }

        public float MaxHumiSensor { get; set; }

        public float MinHumiSensor { get; set; }

        /// <summary>
        /// After the header, PowerupTime is read as a ushort ahead of the two flags, and the six
        /// floats follow pair by pair, each maximum before its minimum; the read order must match
        /// the answer field for field.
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
            MaxTempInternal = st.ReadFloat();
            MinTempInternal = st.ReadFloat();
            MaxTempSensor = st.ReadFloat();
            MinTempSensor = st.ReadFloat();
            MaxHumiSensor = st.ReadFloat();
            MinHumiSensor = st.ReadFloat();
        }
    }
}

/*
 * Status record tagged for the HC2A firmware id. It decodes the same layout as StatusData_HC2A and
 * adds two audit-trail counters at the end of the ReadStatus answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.HC2A, 1)]
    public class StatusData_HC2AU : StatusData, IStatusData_OnlineMode, IStatusData_SensorLimitExceeded, IStatusData_PowerupTimeShort, IDeserializeReadAnswer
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

        public float MaxTempInternal { get; set; }

        public float MinTempInternal { get; set; }

        public float MaxTempSensor { get; set; }

        public float MinTempSensor { get; set; }

        public float MaxHumiSensor { get; set; }

        public float MinHumiSensor { get; set; }

        /// <summary>
        /// Both audit-trail values are read as ushorts after all six extreme readings.
        /// </summary>
        public ushort CurrentAuditTrailFile { get; set; }

        public ushort NoOfAuditTrailFiles { get; set; }

        /// <summary>
        /// Layout: header, PowerupTime, OnlineMode, WriteProtected, the six max/min floats, then
        /// the current audit trail file and the number of audit trail files; because the audit
        /// fields come last, every earlier field must be consumed first.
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
            CurrentAuditTrailFile = st.ReadUShort();
            NoOfAuditTrailFiles = st.ReadUShort();
        }
    }
}

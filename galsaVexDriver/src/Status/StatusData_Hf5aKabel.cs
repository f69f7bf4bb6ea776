/*
 * Status record for the HF5A_Kabel firmware. Alongside the shared header it decodes a factory id,
 * the online and write-protect flags, an input count and two load factors from a ReadStatus
 * answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.HF5A_Kabel, 1)]
    public class StatusData_Hf5aKabel : StatusData, IStatusData_OnlineMode, IDeserializeReadAnswer
    {
        public override Enums.DeviceType DeviceType { get; set; }

        public override ushort PropertyId { get; set; }

        /// <summary>
        /// On the wire this value sits between PropertyId and FirmwareId, unlike in the other
        /// status records, so moving its read shifts the firmware id and version.
        /// </summary>
        public ushort FactoryId { get; set; }

        public override Enums.FirmwareID FirmwareId { get; set; }

        public override ushort FirmwareVersion { get; set; }

        /// <summary>
        /// Gerät ist in logging, oder geht in den ConfigMode
        /// </summary>
        public bool OnlineMode { get; set; }

        public override bool WriteProtected { get; set; }

        public byte InputCount { get; set; }

        public float LoadFactor1 { get; set; }

        public float LoadFactor2 { get; set; }

        /// <summary>
        /// Order: device type byte, property id, factory id, firmware id, firmware version,
        /// OnlineMode, WriteProtected, the InputCount byte, then LoadFactor1 and LoadFactor2 as
        /// floats.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            PropertyId = st.ReadUShort();
            FactoryId = st.ReadUShort();
            FirmwareId = (Enums.FirmwareID)st.ReadUShort();
            FirmwareVersion = st.ReadUShort();
            OnlineMode = st.ReadBool();
            WriteProtected = st.ReadBool();
            InputCount = st.ReadBYTE();
            LoadFactor1 = st.ReadFloat();
            LoadFactor2 = st.ReadFloat();
        }
    }
}

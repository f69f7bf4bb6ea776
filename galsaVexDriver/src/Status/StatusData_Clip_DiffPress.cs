/*
 * Status record for the Clip_DiffPress firmware, tagged for the ReadStatus Modbus command, which
 * decodes only the shared header fields from the read answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.Clip_DiffPress, 1)]
    public class StatusData_Clip_DiffPress : StatusData, IDeserializeReadAnswer
    {
        public override Enums.DeviceType DeviceType { get; set; }

        public override ushort PropertyId { get; set; }

        public override Enums.FirmwareID FirmwareId { get; set; }

        public override ushort FirmwareVersion { get; set; }

        public override bool WriteProtected { get; set; }

        /// <summary>
        /// Wire order is the device type byte, property id, firmware id, firmware version and then
        /// the write-protect flag, and each read starts where the previous one stopped.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            PropertyId = st.ReadUShort();
            FirmwareId = (Enums.FirmwareID)st.ReadUShort();
            FirmwareVersion = st.ReadUShort();
            WriteProtected = st.ReadBool();
        }
    }
}

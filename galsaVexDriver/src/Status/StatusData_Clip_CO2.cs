/*
 * Status record for the Clip_CO2 firmware, tagged for the ReadStatus Modbus command, which fills
 * the shared header fields from the raw read answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.Clip_CO2, 1)]
    public class StatusData_Clip_CO2 : StatusData, IDeserializeReadAnswer
    {
        public override Enums.DeviceType DeviceType { get; set; }

        public override ushort PropertyId { get; set; }

        public override Enums.FirmwareID FirmwareId { get; set; }

        public override ushort FirmwareVersion { get; set; }

        public override bool WriteProtected { get; set; }

        /// <summary>
        /// Fields are read in fixed wire order: the device type byte, property id, firmware id,
        /// firmware version, then the write-protect flag; reordering these lines shifts every later
        /// value.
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

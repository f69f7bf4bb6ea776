/*
 * Decodes the short sync request that the nine listed RF logger and display firmware ids send for
 * the passive UpdateMeasurement command, giving the device type, serial and protocol version.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.SyncRequest
{
    [RfPassiveOnlyCommand(Enums.RfCommand.UpdateMeasurement)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfDisplay)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    [ClassNiceName("SyncRequest")]
    public class SyncRequestData_Rf : IDeserializeReadAnswer
    {
        public Enums.DeviceType DeviceType { get; set; }

        public uint Serial { get; set; }

        public byte ProtocolVersion { get; set; }

        /// <summary>
        /// Read order is the device type byte, the serial as a uint, then the protocol version
        /// byte; nothing after these is read.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using MemoryStream st = new MemoryStream(data);
            DeviceType = (Enums.DeviceType)st.ReadBYTE();
            Serial = st.ReadUInt();
            ProtocolVersion = st.ReadBYTE();
        }
    }
}

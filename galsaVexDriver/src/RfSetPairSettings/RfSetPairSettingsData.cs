/*
 * Carries the pairing parameters for the WritePairSettings RF write. The abstract base holds the
 * values, and the two concrete classes attach different firmware IDs but produce the same layout:
 * NetId, Address and Channel through Stream.WriteByte, then Interval, WaitBeforeListenMs and
 * ReceiveDuration10Ms through the Write extensions. The serializer is duplicated, so a layout
 * change must be made in both classes.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Driver.RfSetPairSettings
{
    [ClassNiceName("Pair settings")]
    public abstract class RfSetPairSettingsData
    {
        public byte NetId { get; set; }
        public byte Address { get; set; }
        /// <summary>
        /// Serialized as a single byte through a cast, so only the low byte of the enum value is
        /// sent.
        /// </summary>
        public Amb8626Channel Channel { get; set; }
        public ushort Interval { get; set; }

        public byte WaitBeforeListenMs { get; set; }
        public byte ReceiveDuration10Ms { get; set; }
    }

    [RfWriteCommand(Enums.RfCommand.WritePairSettings)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfDisplay)]
    public class RfSetPairSettingsData_RfLogger : RfSetPairSettingsData, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using (var m = new System.IO.MemoryStream())
            {
                m.WriteByte(NetId);
                m.WriteByte(Address);
                m.WriteByte((byte)Channel);
                m.Write(Interval);
                // These two values go through the Write extension, not Stream.WriteByte like NetId
                // and Address.
                m.Write(WaitBeforeListenMs);
                m.Write(ReceiveDuration10Ms);

                return m.ToArray();
            }
        }
    }

    /// <summary>
    /// Same payload as the RfLogger class; the mini logger family and RfLoggerPT100 use this one.
    /// </summary>
    [RfWriteCommand(Enums.RfCommand.WritePairSettings)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    public class RfSetPairSettingsData_RfMiniLogger : RfSetPairSettingsData, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using (var m = new System.IO.MemoryStream())
            {
                m.WriteByte(NetId);
                m.WriteByte(Address);
                m.WriteByte((byte)Channel);
                m.Write(Interval);
                m.Write(WaitBeforeListenMs);
                m.Write(ReceiveDuration10Ms);

                return m.ToArray();
            }
        }
    }
}

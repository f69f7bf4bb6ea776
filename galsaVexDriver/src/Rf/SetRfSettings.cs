/*
 * Sends new RF settings to the listed RF logger firmware and parses the device's reply.
 * SerializeWriteParameter writes ApplyMode, Address, NetId, Channel, Intervall and ScheduleTime in
 * that order through the stream's Write extensions, and DeserializeReadAnswer fills ResponseStatus
 * and ResponseSynchQuality from the answer.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Rf
{
    [RfWriteCommand(Enums.RfCommand.SetRfSettings)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    [ClassNiceName("Set/Change Rf Settings")]
    public class SetRfSettings : IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public Enums.RfSettingsMode ApplyMode { get; set; }
        public byte Address { get; set; }
        public byte NetId { get; set; }
        public byte Channel { get; set; }
        public ushort Intervall { get; set; }
        public DateTime ScheduleTime { get; set; }

        public byte ResponseStatus { get; set; }
        public byte ResponseSynchQuality { get; set; }


        /// <summary>
        /// Reads positionally from the start of the answer; any bytes after the two status values
        /// are left unread.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var m = new MemoryStream(data))
            {
                ResponseStatus = m.ReadBYTE();
                ResponseSynchQuality = m.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                // ApplyMode is cast to byte first, so only the low byte of its enum value is
                // written.
                m.Write((byte)ApplyMode);
                m.Write(Address);
                m.Write(NetId);
                m.Write(Channel);
                m.Write(Intervall);
                m.Write(ScheduleTime);
                return m.ToArray();
            }
        }
    }
}

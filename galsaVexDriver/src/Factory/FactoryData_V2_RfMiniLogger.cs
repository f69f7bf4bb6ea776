/*
 * Holds the factory record of an RfMiniLogger with factory id 2 and converts it to and from a byte
 * payload tagged only for the Rf ReadFactory and WriteFactory commands. It keeps the factory id 1
 * fields and appends three bytes: two unused ones and EEPROMEntriesVersion. Reading and writing
 * share one field order.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    [RfReadCommand(RfCommand.ReadFactory)]
    [RfWriteCommand(RfCommand.WriteFactory)]
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLogger, 2)]
    public class FactoryData_V2_RfMiniLogger : FactoryData, IFactoryData_AdjustInfo, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PCBNumber { get; set; }
        public override ushort PCBVersion { get; set; }
        public override uint Serial { get; set; }
        public override byte RPCId { get; set; }
        public override DateTime RPCDate { get; set; }
        public override byte HWTestId { get; set; }
        public override DateTime HWTestDate { get; set; }
        public byte AdjustId { get; set; }
        public DateTime AdjustDate { get; set; }
        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }
        /// <summary>
        /// This is the third byte after EndtestDate, the same position EEPROMEntriesVersion has in
        /// FactoryData_V2_RfMiniLoggerAdc, where the two bytes before it hold AdcRDivider and
        /// AdcType.
        /// </summary>
        public byte EEPROMEntriesVersion { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                this.DeviceType = (DeviceType)ms.ReadBYTE();
                this.PCBNumber = ms.ReadUShort();
                this.PCBVersion = ms.ReadUShort();
                this.Serial = ms.ReadUInt();
                this.RPCId = ms.ReadBYTE();
                this.RPCDate = ms.ReadDateTime();
                this.HWTestId = ms.ReadBYTE();
                this.HWTestDate = ms.ReadDateTime();
                this.AdjustId = ms.ReadBYTE();
                this.AdjustDate = ms.ReadDateTime();
                this.EndtestId = ms.ReadBYTE();
                this.EndtestDate = ms.ReadDateTime();
                // These two bytes are read and discarded to keep EEPROMEntriesVersion at its
                // offset. Their values are not stored, so they cannot be written back.
                ms.ReadBYTE();
                ms.ReadBYTE();
                this.EEPROMEntriesVersion = ms.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte((byte)this.DeviceType);
                ms.Write(this.PCBNumber);
                ms.Write(this.PCBVersion);
                ms.Write(this.Serial);

                ms.WriteByte(this.RPCId);
                ms.Write(this.RPCDate);
                ms.WriteByte(this.HWTestId);
                ms.Write(this.HWTestDate);

                ms.WriteByte(this.AdjustId);
                ms.Write(this.AdjustDate);

                ms.WriteByte(this.EndtestId);
                ms.Write(this.EndtestDate);
                // Zero filler for the two positions skipped on read: whatever those bytes held in
                // a read payload is replaced by zeros on write.
                ms.Write((byte)0);
                ms.Write((byte)0);
                ms.Write(this.EEPROMEntriesVersion);
                return ms.ToArray();
            }
        }
    }
}

/*
 * Holds the factory record of an RfMiniLogger with factory id 1 and converts it to and from a byte
 * payload; the class carries both Rf and Modbus ReadFactory and WriteFactory attributes. Compared
 * with the RfLogger records, it has no battery settings and adds an adjust record, AdjustId and
 * AdjustDate, between the hardware test and the end test. Reads and writes follow the same field
 * order.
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
    [ModbusReadCmd(ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(ModBusCommand.WriteFactory)]
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLogger, 1)]
    public class FactoryData_RfMiniLogger : FactoryData, IFactoryData_AdjustInfo, ISerializeWriteParameter, IDeserializeReadAnswer
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PCBNumber { get; set; }
        public override ushort PCBVersion { get; set; }
        public override uint Serial { get; set; }
        public override byte RPCId { get; set; }
        public override DateTime RPCDate { get; set; }
        public override byte HWTestId { get; set; }
        public override DateTime HWTestDate { get; set; }
        /// <summary>
        /// Unlike the neighbouring properties, these are not overrides. This pair sits between the
        /// HWTest and Endtest pairs in the payload.
        /// </summary>
        public byte AdjustId { get; set; }
        public DateTime AdjustDate { get; set; }
        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }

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
            }
        }

        /// <summary>
        /// Single-byte fields go through Stream.WriteByte and the others through Write overloads.
        /// The field order must match DeserializeReadAnswer exactly, since the payload carries no
        /// markers between fields.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte((byte)this.DeviceType);
                ms.Write(this.PCBNumber);
                ms.Write(this.PCBVersion);
                ms.Write(this.Serial);

                ms.WriteByte((byte)this.RPCId);
                ms.Write(this.RPCDate);
                ms.WriteByte((byte)this.HWTestId);
                ms.Write(this.HWTestDate);

                ms.WriteByte((byte)this.AdjustId);
                ms.Write(this.AdjustDate);

                ms.WriteByte((byte)this.EndtestId);
                ms.Write(this.EndtestDate);
                return ms.ToArray();
            }
        }
    }
}

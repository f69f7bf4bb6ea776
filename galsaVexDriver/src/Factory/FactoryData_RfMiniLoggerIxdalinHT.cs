/*
 * Converts the Ixdalin mini logger factory record between properties and a byte array, for both
 * the radio and the Modbus factory read and write commands. DeserializeReadAnswer fills the
 * properties from an answer payload in a fixed order. SerializeWriteParameter builds a write
 * payload from the same properties in the same order. The class is selected by firmware id alone,
 * with no factory id version attached.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// One record class serves both Ixdalin firmware ids, so the two must keep the same factory
    /// layout.
    /// </summary>
    [RfReadCommand(RfCommand.ReadFactory)]
    [RfWriteCommand(RfCommand.WriteFactory)]
    [ModbusReadCmd(ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(ModBusCommand.WriteFactory)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class FactoryData_RfMiniLoggerIxdalinHT : FactoryData, IFactoryData_AdjustInfo, ISerializeWriteParameter, IDeserializeReadAnswer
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
        /// AdjustId and AdjustDate are not overrides, unlike their neighbours; they belong to this
        /// record's own layout and sit between the hardware test and end test fields.
        /// </summary>
        public byte AdjustId { get; set; }
        public DateTime AdjustDate { get; set; }
        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }

        /// <summary>
        /// Read order equals the write order; the layout is the version 1 mini logger layout.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            // Bytes after the end test date are never read, so a longer payload is accepted and
            // its extra tail ignored.
            using (MemoryStream ms = new MemoryStream(data))
            {
                // The cast does no range check, so a device type byte not defined in DeviceType is
                // kept as its raw number.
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
        /// Field order must match DeserializeReadAnswer, since the firmware reads the record by
        /// position.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Each single-byte field goes out through WriteByte, matching the one-byte
                // ReadBYTE calls on the read side.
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
                // ToArray copies the buffered bytes, so the returned array stays valid after the
                // stream is disposed.
                return ms.ToArray();
            }
        }
    }
}

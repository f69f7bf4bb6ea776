/*
 * Factory record for the LAN gateway, bound by attributes to the LanGateway firmware ID with
 * factory id 0x0001 and to the ReadFactory and WriteFactory commands. Instead of an adjustment
 * stamp it carries the device MAC address, placed right after the serial number.
 * SerializeWriteParameter and DeserializeReadAnswer use the same field order, so the pair defines
 * the wire layout.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Factory
{
    [FirmwareIdFactoryIdIdentify(Enums.FirmwareID.LanGateway, 0x0001)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteFactory)]
    public class FactoryData_GateWay : FactoryData, IFactoryData_MAC
        , IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override ushort PCBNumber { get; set; }
        public override ushort PCBVersion { get; set; }
        public override uint Serial { get; set; }
        public PhysicalAddress MAC { get; set; }

        public override byte RPCId { get; set; }
        public override DateTime RPCDate { get; set; }

        public override byte HWTestId { get; set; }
        public override DateTime HWTestDate { get; set; }

        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }

        #region ISerializeWriteParameter

        public byte[] SerializeWriteParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.Write((byte)this.DeviceType);
                c.Write(this.PCBNumber);
                c.Write(this.PCBVersion);
                c.Write(this.Serial);
                // The MAC goes between Serial and the RPC stamp, and DeserializeReadAnswer reads
                // it with ReadMAC at the same position. Every later field relies on the MAC's
                // encoded length matching on both sides.
                c.Write(this.MAC);
                c.Write(this.RPCId);
                c.Write(this.RPCDate);
                c.Write(this.HWTestId);
                c.Write(this.HWTestDate);
                c.Write(this.EndtestId);
                c.Write(this.EndtestDate);
                return c.ToArray();
            }
        }

        #endregion

        #region IDeserializeReadAnswer

        /// <summary>
        /// Fills the properties from a ReadFactory answer in write order. There is no adjustment
        /// block here, so the RPC, HW test and end test stamps follow the MAC directly.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.DeviceType = (Enums.DeviceType)c.ReadBYTE();
                this.PCBNumber = c.ReadUShort();
                this.PCBVersion = c.ReadUShort();
                this.Serial = c.ReadUInt();
                this.MAC = c.ReadMAC();

                this.RPCId = c.ReadBYTE();
                this.RPCDate = c.ReadDateTime();

                this.HWTestId = c.ReadBYTE();
                this.HWTestDate = c.ReadDateTime();

                this.EndtestId = c.ReadBYTE();
                this.EndtestDate = c.ReadDateTime();
            }
        }

        #endregion
    }
}

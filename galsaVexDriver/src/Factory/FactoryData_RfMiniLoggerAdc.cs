/*
 * Holds the factory record of an RfMiniLoggerAdc with factory id 1 and converts it to and from a
 * byte payload, tagged for both Rf and Modbus ReadFactory and WriteFactory commands. The layout is
 * that of FactoryData_RfMiniLogger (identity, hardware test, adjust and end test records),
 * followed by one trailing AdcRShunt byte. DeserializeReadAnswer and SerializeWriteParameter walk
 * the fields in the same order.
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
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerAdc, 1)]
    public class FactoryData_RfMiniLoggerAdc : FactoryData, IFactoryData_AdjustInfo, IFactoryData_Adc, ISerializeWriteParameter, IDeserializeReadAnswer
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
        /// A single byte appended after EndtestDate, and the only field beyond the
        /// FactoryData_RfMiniLogger layout.
        /// </summary>
        public byte AdcRShunt { get; set; }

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
                // Read last, matching its position as the final write in SerializeWriteParameter.
                this.AdcRShunt = ms.ReadBYTE();
            }
        }

        /// <summary>
        /// The bytes before AdcRShunt are produced exactly as in
        /// FactoryData_RfMiniLogger.SerializeWriteParameter.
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
                // Written with the Write overload for a byte, rather than the WriteByte call used
                // for the other single-byte fields above.
                ms.Write(this.AdcRShunt);
                return ms.ToArray();
            }
        }
    }
}

/*
 * Holds the factory record of an RfMiniLoggerAdc with factory id 2 and converts it to and from a
 * byte payload, tagged for both Rf and Modbus ReadFactory and WriteFactory commands. After the
 * shared identity, hardware test, adjust and end test records come three single bytes:
 * AdcRDivider, AdcType and EEPROMEntriesVersion. Compared with the factory id 1 record, AdcRShunt
 * is gone and these three bytes take its place. Reading and writing follow one order.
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
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerAdc, 2)]
    public class FactoryData_V2_RfMiniLoggerAdc : FactoryData, IFactoryData_AdjustInfo, IFactoryData_Adc_V2, ISerializeWriteParameter, IDeserializeReadAnswer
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
        /// Occupies the byte right after EndtestDate, the position AdcRShunt has in
        /// FactoryData_RfMiniLoggerAdc.
        /// </summary>
        public byte AdcRDivider { get; set; }
        public RfMiniAdcType AdcType { get; set; }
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
				this.AdcRDivider = ms.ReadBYTE();
				// The cast accepts any byte, including values with no named RfMiniAdcType member,
				// and SerializeWriteParameter casts it straight back to a byte.
				this.AdcType = (RfMiniAdcType)ms.ReadBYTE();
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

                ms.WriteByte((byte)this.RPCId);
                ms.Write(this.RPCDate);
                ms.WriteByte((byte)this.HWTestId);
                ms.Write(this.HWTestDate);

                ms.WriteByte((byte)this.AdjustId);
                ms.Write(this.AdjustDate);

                ms.WriteByte((byte)this.EndtestId);
                ms.Write(this.EndtestDate);
                ms.Write(this.AdcRDivider);
                ms.Write((byte)this.AdcType);
                // The final byte, at the same offset as EEPROMEntriesVersion in
                // FactoryData_V2_RfMiniLogger, which writes zeros where this class writes
                // AdcRDivider and AdcType.
                ms.Write(this.EEPROMEntriesVersion);
                return ms.ToArray();
            }
        }
    }
}

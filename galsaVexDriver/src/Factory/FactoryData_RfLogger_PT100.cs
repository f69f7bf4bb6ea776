/*
 * Holds the factory record of an RfLogger PT100 for the Modbus ReadFactory and WriteFactory
 * commands and converts it to and from a byte payload. It carries the same firmware id and factory
 * id attribute values as FactoryData2_RfLogger_PT100, but its payload has no leading FirmwareId
 * and FactoryId fields and starts directly with DeviceType. Serialization and deserialization
 * follow one field order: identity, three test records, battery settings, then RTDTyp.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// Modbus command attributes, not Rf ones, set this class apart from
    /// FactoryData2_RfLogger_PT100, which shares the same firmware id and factory id values.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(ModBusCommand.WriteFactory)]
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfLoggerPT100, 1)]
    public class FactoryData_RfLogger_PT100 : FactoryData, IFactoryData_BatterySettings, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public override DeviceType DeviceType { get; set; }
        public override ushort PCBNumber { get; set; }
        public override ushort PCBVersion { get; set; }
        public override uint Serial { get; set; }
        public override byte RPCId { get; set; }
        public override DateTime RPCDate { get; set; }
        public override byte HWTestId { get; set; }
        public override DateTime HWTestDate { get; set; }
        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }

        //Battery Alarm Treshold settings
        public ushort BattComparatorThreshold { get; set; }
        public ushort BattADCThreshold { get; set; }
        public ushort BattHysteresis { get; set; }
        public short BattTempCoeff { get; set; }

        public RTDTyp RTDTyp { get; set; }

        /// <summary>
        /// No FirmwareId or FactoryId is written, so the first payload byte is DeviceType cast to
        /// byte. In FactoryData2_RfLogger_PT100, DeviceType follows those two fields.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((byte)this.DeviceType);
                ms.Write(this.PCBNumber);
                ms.Write(this.PCBVersion);
                ms.Write(this.Serial);
                ms.Write(this.RPCId);
                ms.Write(this.RPCDate);
                ms.Write(this.HWTestId);
                ms.Write(this.HWTestDate);
                ms.Write(this.EndtestId);
                ms.Write(this.EndtestDate);

                ms.Write(this.BattComparatorThreshold);
                ms.Write(this.BattADCThreshold);
                ms.Write(this.BattHysteresis);
                ms.Write(this.BattTempCoeff);
                ms.Write((byte)this.RTDTyp);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reading a FactoryData2_RfLogger_PT100 payload with this method would misplace every
        /// field, since that payload starts with FirmwareId and FactoryId.
        /// </summary>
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
                this.EndtestId = ms.ReadBYTE();
                this.EndtestDate = ms.ReadDateTime();

                this.BattComparatorThreshold = ms.ReadUShort();
                this.BattADCThreshold = ms.ReadUShort();
                this.BattHysteresis = ms.ReadUShort();
                this.BattTempCoeff = ms.ReadShort();
                this.RTDTyp = (RTDTyp)ms.ReadBYTE();
            }
        }
    }
}

/*
 * Holds the factory record of an RfLogger PT100 with factory id 1 and converts it to and from a
 * byte payload, tagged with the Rf ReadFactory and WriteFactory commands. The layout is that of
 * FactoryData2_RfLogger: FirmwareId and FactoryId first, then identity and test records, then
 * battery settings, with one extra RTDTyp byte at the end. SerializeWriteParameter and
 * DeserializeReadAnswer walk the fields in the same order, so each must be changed together with
 * the other.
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
    [RfReadCommand(RfCommand.ReadFactory)]
    [RfWriteCommand(RfCommand.WriteFactory)]
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfLoggerPT100, 1)]
    public class FactoryData2_RfLogger_PT100 : FactoryData, IFactoryData_BatterySettings, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public FirmwareID FirmwareId { get; set; }
        public ushort FactoryId { get; set; }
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

        /// <summary>
        /// Stored in the payload as one byte: the enum is cast to byte on write and back from byte
        /// on read.
        /// </summary>
        public RTDTyp RTDTyp { get; set; }

        /// <summary>
        /// Builds the payload in a MemoryStream and returns a copy of its contents through ToArray
        /// before the stream is disposed at the end of the using block.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((ushort)this.FirmwareId);
                ms.Write(this.FactoryId);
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
                // This is the last byte of the payload. A reader that stops after BattTempCoeff,
                // such as FactoryData2_RfLogger, would leave it unread.
                ms.Write((byte)this.RTDTyp);

                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                this.FirmwareId = (FirmwareID)ms.ReadUShort();
                this.FactoryId = ms.ReadUShort();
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
                // The cast accepts any byte value, including ones with no named RTDTyp member.
                this.RTDTyp = (RTDTyp)ms.ReadBYTE();
            }
        }
    }
}

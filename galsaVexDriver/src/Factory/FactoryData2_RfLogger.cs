/*
 * Holds the factory record of an RfLogger with factory id 1 and converts it to and from a flat
 * byte payload. DeserializeReadAnswer fills every property from a byte array in a fixed order, and
 * SerializeWriteParameter writes the same properties in that same order, so the two methods share
 * one layout. Unlike FactoryData_RfLogger_PT100 and the RfMiniLogger records, the payload opens
 * with FirmwareId and FactoryId, and it ends with four battery alarm settings.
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
    /// The attribute values tie this layout to the Rf ReadFactory and WriteFactory commands and to
    /// the RfLogger firmware id paired with factory id 1.
    /// </summary>
    [RfReadCommand(RfCommand.ReadFactory)]
    [RfWriteCommand(RfCommand.WriteFactory)]
    [FirmwareIdFactoryIdIdentify(FirmwareID.RfLogger, 1)]
    public class FactoryData2_RfLogger : FactoryData, IFactoryData_BatterySettings, IDeserializeReadAnswer, ISerializeWriteParameter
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
        /// <summary>
        /// Signed, unlike the three unsigned thresholds above, and read with ReadShort to match.
        /// </summary>
        public short BattTempCoeff { get; set; }

        /// <summary>
        /// Reads fields strictly in declaration order, so any change here needs the same change in
        /// SerializeWriteParameter. A null array makes the MemoryStream constructor throw
        /// ArgumentNullException.
        /// </summary>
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
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The write order mirrors the read order field by field.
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

                return ms.ToArray();
            }
        }
    }
}

/*
 * Factory data for a device tagged with firmware id WifiLoggerHCD, read and written as one binary
 * record through the factory Modbus commands. DeserializeReadAnswer fills the properties from a
 * device answer. SerializeWriteParameter builds the write payload in the same field order and with
 * the same widths, so the two methods must change together. The device-type flags always carry
 * MUSTBESET, and DeviceType is fixed and not part of the record.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Factory
{
    [ModbusReadCmd(ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(ModBusCommand.WriteFactory)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.WifiLoggerHCD, 1)]
    public class FactoryData_WifiLoggerHCD : FactoryData,
                                             IFactoryData_BatterySettings,
                                             IFactoryData_MAC,
                                             IFactoryData_DeviceTypeFlags,
                                             IFactoryData_LowBattThresholdAlkaline,
                                             IFactoryData_LowBattThresholdLithium,
                                             IDeserializeReadAnswer,
                                             ISerializeWriteParameter
    {
        private DeviceTypeFlags _deviceTypeFlags;

        /// <summary>
        /// DeviceType is neither read nor written in this record; the getter always returns Unknown
        /// and assignments are dropped.
        /// </summary>
        public override DeviceType DeviceType
        {
            get
            {
                return DeviceType.Unknown;
            }
            set
            {
                // no op. DeviceType is fixed
            }
        }

        /// <summary>
        /// MUSTBESET is OR-ed in on both set and get, so the flag is present whether the value came
        /// from the device, a caller or the default.
        /// </summary>
        public DeviceTypeFlags DeviceTypeFlags
        {
            get
            {
                return _deviceTypeFlags | DeviceTypeFlags.MUSTBESET;
            }
            set
            {
                _deviceTypeFlags = value | DeviceTypeFlags.MUSTBESET;
            }
        }

        /// <summary>
        /// Read-only integer view of the flags; MUSTBESET is included because it goes through the
        /// DeviceTypeFlags getter.
        /// </summary>
        public int DeviceTypeFlagsNumeric
        {
            get
            {
                return (int)DeviceTypeFlags;
            }
        }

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

        public ushort BattComparatorThreshold { get; set; }

        public ushort BattADCThreshold { get; set; }

        public ushort BattHysteresis { get; set; }

        public short BattTempCoeff { get; set; }

        public string SoftApSSIDPrefix { get; set; }

        public byte BattPoweredModbusMinWakeTimeMinutes { get; set; }

        public byte BattPoweredModbusSleepDelayMinutes { get; set; }

        public string OrderCode { get; set; }

        public float LowBattThresholdAlkaline { get; set; }

        public float LowBattThresholdLithium { get; set; }

        /// <summary>
        /// Fields are written strictly in the order DeserializeReadAnswer reads them. Adding,
        /// moving or resizing one field shifts every later offset, so both methods must be edited
        /// together.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream msPara = new MemoryStream())
            {
                // The cast to int picks the int overload, matching the ReadInt used when the
                // record is read back.
                msPara.Write((int)DeviceTypeFlags);
                msPara.Write(PCBNumber);
                msPara.Write(PCBVersion);
                msPara.Write(Serial);
                msPara.Write(MAC);
                msPara.Write(RPCId);
                msPara.Write(RPCDate);
                msPara.Write(HWTestId);
                msPara.Write(HWTestDate);
                msPara.Write(EndtestId);
                msPara.Write(EndtestDate);

                msPara.Write(BattComparatorThreshold);
                msPara.Write(BattADCThreshold);
                msPara.Write(BattHysteresis);
                msPara.Write(BattTempCoeff);
                // SoftApSSIDPrefix is written into a 22-wide field and OrderCode into a 20-wide
                // field; these widths must stay equal to those in the ReadString calls.
                msPara.Write(SoftApSSIDPrefix, 22);
                msPara.Write(BattPoweredModbusMinWakeTimeMinutes);
                msPara.Write(BattPoweredModbusSleepDelayMinutes);
                msPara.Write(OrderCode, 20);
                msPara.Write(LowBattThresholdAlkaline);
                msPara.Write(LowBattThresholdLithium);

                return msPara.ToArray();
            }
        }

        /// <summary>
        /// Reads the answer sequentially with no offsets, so each read depends on every earlier
        /// field having its expected size.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream msData = new MemoryStream(data))
            {
                // The value passes through the DeviceTypeFlags setter, so MUSTBESET is added even
                // when the device answer lacks it.
                DeviceTypeFlags = (DeviceTypeFlags)msData.ReadInt();
                PCBNumber = msData.ReadUShort();
                PCBVersion = msData.ReadUShort();
                Serial = msData.ReadUInt();
                MAC = msData.ReadMAC();
                RPCId = msData.ReadBYTE();
                RPCDate = msData.ReadDateTime();
                HWTestId = msData.ReadBYTE();
                HWTestDate = msData.ReadDateTime();
                EndtestId = msData.ReadBYTE();
                EndtestDate = msData.ReadDateTime();

                BattComparatorThreshold = msData.ReadUShort();
                BattADCThreshold = msData.ReadUShort();
                BattHysteresis = msData.ReadUShort();
                BattTempCoeff = msData.ReadShort();
                // Uses the same 22 width as the write path; OrderCode below likewise uses 20.
                SoftApSSIDPrefix = msData.ReadString(22);
                BattPoweredModbusMinWakeTimeMinutes = msData.ReadBYTE();
                BattPoweredModbusSleepDelayMinutes = msData.ReadBYTE();
                OrderCode = msData.ReadString(20);
                LowBattThresholdAlkaline = msData.ReadFloat();
                LowBattThresholdLithium = msData.ReadFloat();
            }
        }
    }
}

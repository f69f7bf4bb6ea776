/*
 * Converts the RF logger's settings to and from a byte payload for the Modbus ReadProperties and
 * WriteProperties commands, keyed to FirmwareID.RfLogger with the value 1. Unlike
 * PropertiesData2_RfLogger, there is no header and no identification trailer, but there is a
 * leading Flags byte. DeserializeReadAnswer and SerializeWriteParameter cover the same four fields
 * in the same order.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLogger, 1)]
    public class PropertiesData_RfLogger : PropertiesData, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_BatteryCapacity, IPropertiesData_LEDBlinkMode, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            using (MemoryStream r = new MemoryStream(data))
            {
                // Flags, audit level and LED mode are read as single bytes, then BatteryCapacity
                // as a ushort. Any bytes after it are ignored.
                Flags = (DeviceStatusFlags)r.ReadBYTE();
                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                BatteryCapacity = r.ReadUShort();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // The write mirrors the read order field for field. BatteryCapacity goes through
                // the ushort overload to match ReadUShort.
                w.Write((byte)Flags);
                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(BatteryCapacity);
                return w.ToArray();
            }
        }
    }
}

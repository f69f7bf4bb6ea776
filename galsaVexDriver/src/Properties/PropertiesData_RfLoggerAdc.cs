/*
 * Converts the RF ADC logger's settings to and from a byte payload for the Modbus ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfLoggerAdc with the value 1. The layout is a
 * Flags byte, audit level, LED mode and battery capacity, followed by two ADC input blocks of
 * type, low scale and high scale. There is no header or identification trailer, and read and write
 * cover exactly the same fields in the same order.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLoggerAdc, 1)]
    public class PropertiesData_RfLoggerAdc : PropertiesData, IPropertiesData_FDA, 
        IPropertiesData_Debug, 
        IPropertiesData_BatteryCapacity, 
        IPropertiesData_LEDBlinkMode,
        IPropertiesData_DualADCInput,
        IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        /// <summary>
        /// Each input is a type byte followed by its low and high scale floats. Input 1's block
        /// comes entirely before input 2's.
        /// </summary>
        public AdcInputType Input1Type { get; set; }
        public float Input1ScaleLow { get; set; }
        public float Input1ScaleHigh { get; set; }
        public AdcInputType Input2Type { get; set; }
        public float Input2ScaleLow { get; set; }
        public float Input2ScaleHigh { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            using (MemoryStream r = new MemoryStream(data))
            {
                // Flags leads this layout, so every later offset is one field further on than in
                // PropertiesData2_RfLoggerAdc after its header.
                Flags = (DeviceStatusFlags)r.ReadBYTE();
                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                BatteryCapacity = r.ReadUShort();
                // Both input blocks have the same shape, so swapping their order would exchange
                // the two channels' settings without any read error.
                Input1Type = (AdcInputType)r.ReadBYTE();
                Input1ScaleLow = r.ReadFloat();
                Input1ScaleHigh = r.ReadFloat();
                Input2Type = (AdcInputType)r.ReadBYTE();
                Input2ScaleLow = r.ReadFloat();
                Input2ScaleHigh = r.ReadFloat();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // This writes the read layout back in the same order. Removing or reordering a
                // line here would desynchronise it from DeserializeReadAnswer.
                w.Write((byte)Flags);
                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(BatteryCapacity);
                w.Write((byte)Input1Type);
                w.Write(Input1ScaleLow);
                w.Write(Input1ScaleHigh);
                w.Write((byte)Input2Type);
                w.Write(Input2ScaleLow);
                w.Write(Input2ScaleHigh);
                return w.ToArray();
            }
        }

    }


}

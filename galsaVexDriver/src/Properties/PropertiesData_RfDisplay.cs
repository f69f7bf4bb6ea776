/*
 * Converts the RF display's four settings to and from a byte payload for the Modbus ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfDisplay with the value 1. The settings
 * appear in the same order as in PropertiesData2_RfDisplay, but with no FirmwareId/PropertyId
 * header. The payload starts directly with the Flags byte, and read and write cover the same four
 * fields.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfDisplay, 1)]
    public class PropertiesData_RfDisplay : PropertiesData, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_Display_Contrast, IPropertiesData_LEDBlinkMode, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public byte DisplayContrast { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            // Flags comes first, then audit level, LED mode and contrast, one byte each as read by
            // ReadBYTE.
            using (MemoryStream r = new MemoryStream(data))
            {
                Flags = (DeviceStatusFlags)r.ReadBYTE();
                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                DisplayContrast = r.ReadBYTE();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // The write order is identical to the read order, so a deserialized block
                // re-serializes to the same layout.
                w.Write((byte)Flags);
                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(DisplayContrast);
                return w.ToArray();
            }
        }
    }
}

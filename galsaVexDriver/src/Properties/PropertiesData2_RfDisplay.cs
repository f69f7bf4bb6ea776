/*
 * Converts the RF display's property block to and from a byte payload for the RF ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfDisplay with the value 1.
 * DeserializeReadAnswer fills the properties from an answer in a fixed order, and
 * SerializeWriteParameter writes the same fields in the same order, so a block that was read can
 * be edited and sent back unchanged in layout. Both payloads begin with a FirmwareId and
 * PropertyId header, which PropertiesData_RfDisplay does not carry.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [RfReadCommand(RfCommand.ReadProperties)]
    [RfWriteCommand(RfCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfDisplay, 1)]
    public class PropertiesData2_RfDisplay : PropertiesData, 
        IPropertiesData_FDA, 
        IPropertiesData_Debug, 
        IPropertiesData_Display_Contrast, 
        IPropertiesData_LEDBlinkMode, 
        IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public FirmwareID FirmwareId { get; set; }
        public ushort PropertyId { get; set; }

        public DeviceStatusFlags Flags { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public byte DisplayContrast { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            // Each read takes the next bytes from the stream, so a statement's position is its
            // field's offset in the answer. Moving or inserting a read shifts every later field. A
            // null data array makes the MemoryStream constructor throw.
            using (MemoryStream r = new MemoryStream(data))
            {
                FirmwareId = (FirmwareID)r.ReadUShort();
                PropertyId = r.ReadUShort();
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
                // The order must mirror DeserializeReadAnswer exactly. Each enum is narrowed to
                // the same width it was read with, ushort for FirmwareId and byte for the rest.
                w.Write((ushort)FirmwareId);
                w.Write(PropertyId);

                w.Write((byte)Flags);
                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(DisplayContrast);
                return w.ToArray();
            }
        }

    }



}

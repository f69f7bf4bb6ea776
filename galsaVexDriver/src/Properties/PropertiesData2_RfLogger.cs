/*
 * Converts the RF logger property block to and from a byte payload for the RF ReadProperties and
 * WriteProperties commands. DeserializeReadAnswer reads a FirmwareId and PropertyId header, then
 * the settings, then FirmwareVersion, the PCB fields, RPCId and RPCDate. SerializeWriteParameter
 * writes only the header and the settings up to BatteryCapacity. The trailing identification
 * fields are therefore filled by a read and never sent in a write. Unlike PropertiesData_RfLogger,
 * this layout has no Flags byte.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [RfReadCommand(RfCommand.ReadProperties)]
    [RfWriteCommand(RfCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLogger, 1)]
    public class PropertiesData2_RfLogger : PropertiesData, 
        IPropertiesData_FDA, 
        IPropertiesData_BatteryCapacity, 
        IPropertiesData_LEDBlinkMode, 
        IDeserializeReadAnswer, 
        ISerializeWriteParameter
    {
        public FirmwareID FirmwareId { get; set; }
        public ushort PropertyId { get; set; }

        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        /// <summary>
        /// FirmwareVersion through RPCDate appear only in the read answer, not in
        /// SerializeWriteParameter's output.
        /// </summary>
        public ushort FirmwareVersion { get; set; }
        public ushort PCBNumber { get; set; }
        public ushort PCBVersion { get; set; }
        public byte RPCId { get; set; }
        public DateTime RPCDate { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            using (MemoryStream r = new MemoryStream(data))
            {
                FirmwareId = (FirmwareID)r.ReadUShort();
                PropertyId = r.ReadUShort();

                // The settings start straight after the header with AuditTrailLevel. There is no
                // Flags byte here, so offsets differ from PropertiesData_RfLogger from the first
                // settings field on.
                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                BatteryCapacity = r.ReadUShort();
                FirmwareVersion = r.ReadUShort();
                PCBNumber = r.ReadUShort();
                PCBVersion = r.ReadUShort();
                RPCId = r.ReadBYTE();
                // RPCDate is the last field read, so any bytes after it in the answer are ignored.
                RPCDate = r.ReadDateTime();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // This writes the same fields, in the same order, as the read layout up to
                // BatteryCapacity and then stops.
                w.Write((ushort)FirmwareId);
                w.Write(PropertyId);

                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(BatteryCapacity);
                return w.ToArray();
            }
        }
    }
}

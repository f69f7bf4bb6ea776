/*
 * Converts the RF ADC logger's property block to and from a byte payload for the RF ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfLoggerAdc with the value 1. Both directions
 * share a prefix: the FirmwareId and PropertyId header, audit level, LED mode, battery capacity,
 * and then two ADC input blocks. The read answer also carries firmware, PCB and RPC identification
 * after the inputs. SerializeWriteParameter ends after Input2ScaleHigh, so those identification
 * fields are only ever read.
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
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLoggerAdc, 1)]
    public class PropertiesData2_RfLoggerAdc : PropertiesData, 
        IPropertiesData_FDA, 
        IPropertiesData_BatteryCapacity, 
        IPropertiesData_LEDBlinkMode,
        IPropertiesData_DualADCInput,
        IDeserializeReadAnswer, 
        ISerializeWriteParameter
    {
        public FirmwareID FirmwareId { get; set; }
        public ushort PropertyId { get; set; }

        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        /// <summary>
        /// Each input is sent as its type byte followed by its low and high scale floats, input 1
        /// first. The property order matches the wire order.
        /// </summary>
        public AdcInputType Input1Type { get; set; }
        public float Input1ScaleLow { get; set; }
        public float Input1ScaleHigh { get; set; }
        public AdcInputType Input2Type { get; set; }
        public float Input2ScaleLow { get; set; }
        public float Input2ScaleHigh { get; set; }
        /// <summary>
        /// FirmwareVersion through RPCDate are filled only by DeserializeReadAnswer and are not
        /// part of the write payload.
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

                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                BatteryCapacity = r.ReadUShort();
                // Input 1's type and scale pair come before input 2's. Swapping the two blocks
                // would silently exchange the two channels' configuration, because both have the
                // same shape.
                Input1Type = (AdcInputType)r.ReadBYTE();
                Input1ScaleLow = r.ReadFloat();
                Input1ScaleHigh = r.ReadFloat();
                Input2Type = (AdcInputType)r.ReadBYTE();
                Input2ScaleLow = r.ReadFloat();
                Input2ScaleHigh = r.ReadFloat();
                FirmwareVersion = r.ReadUShort();
                PCBNumber = r.ReadUShort();
                PCBVersion = r.ReadUShort();
                RPCId = r.ReadBYTE();
                // RPCDate is the final field; any trailing bytes in the answer are not read.
                RPCDate = r.ReadDateTime();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // This mirrors the read order up to Input2ScaleHigh. Scale values are written with
                // the float overload, so they must stay float for the offsets to keep matching
                // ReadFloat.
                w.Write((ushort)FirmwareId);
                w.Write(PropertyId);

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

/*
 * Converts the RF PT100 logger's settings to and from a byte payload for the Modbus ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfLoggerPT100 with the value 1. Unlike the
 * other Modbus logger classes, this layout has no Flags byte and starts with AuditTrailLevel.
 * Fields are grouped by kind: both measure bytes, RTD 1's three coefficients, RTD 2's three, both
 * simulator flags, then both simulator values. Read and write cover the same fields in the same
 * order, with no header or trailer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLoggerPT100, 1)]
    public class PropertiesData_RfLoggerPT100 : PropertiesData, IPropertiesData_FDA, IPropertiesData_LEDBlinkMode, IPropertiesData_BatteryCapacity, IPropertiesData_Rtd1, IPropertiesData_Rtd2, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        /// <summary>
        /// Both measure values come before any coefficient on the wire, matching this property
        /// order.
        /// </summary>
        public RTDMeasure Rtd1Measure { get; set; }
        public RTDMeasure Rtd2Measure { get; set; }
        public float Rtd1CoefficientA { get; set; }
        public float Rtd1CoefficientB { get; set; }
        public float Rtd1CoefficientC { get; set; }
        public float Rtd2CoefficientA { get; set; }
        public float Rtd2CoefficientB { get; set; }
        public float Rtd2CoefficientC { get; set; }
        /// <summary>
        /// Each simulator value keeps its slot in the payload even when its enable flag is false.
        /// </summary>
        public bool Simulator1Enable { get; set; }
        public bool Simulator2Enable { get; set; }
        public float Simulator1Value { get; set; }
        public float Simulator2Value { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {

            using (MemoryStream r = new MemoryStream(data))
            {
                // The first byte is the audit level, because this layout has no leading Flags
                // byte.
                AuditTrailLevel = (AuditTrailLevel)r.ReadBYTE();
                LEDBlinkMode = (LEDBlinkMode)r.ReadBYTE();
                BatteryCapacity = r.ReadUShort();
                Rtd1Measure = (RTDMeasure)r.ReadBYTE();
                Rtd2Measure = (RTDMeasure)r.ReadBYTE();
                Rtd1CoefficientA = r.ReadFloat();
                Rtd1CoefficientB = r.ReadFloat();
                Rtd1CoefficientC = r.ReadFloat();
                Rtd2CoefficientA = r.ReadFloat();
                Rtd2CoefficientB = r.ReadFloat();
                Rtd2CoefficientC = r.ReadFloat();
                // Both enable flags come before both values, so the flags and values of one
                // channel are not adjacent.
                Simulator1Enable = r.ReadBool();
                Simulator2Enable = r.ReadBool();
                Simulator1Value = r.ReadFloat();
                Simulator2Value = r.ReadFloat();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // The write order is identical to the read order, so a block that was read
                // re-serializes into the same layout.
                w.Write((byte)AuditTrailLevel);
                w.Write((byte)LEDBlinkMode);
                w.Write(BatteryCapacity);
                w.Write((byte)Rtd1Measure);
                w.Write((byte)Rtd2Measure);
                w.Write(Rtd1CoefficientA);
                w.Write(Rtd1CoefficientB);
                w.Write(Rtd1CoefficientC);
                w.Write(Rtd2CoefficientA);
                w.Write(Rtd2CoefficientB);
                w.Write(Rtd2CoefficientC);
                w.Write(Simulator1Enable);
                w.Write(Simulator2Enable);
                w.Write(Simulator1Value);
                w.Write(Simulator2Value);
                return w.ToArray();
            }
        }
    }
}

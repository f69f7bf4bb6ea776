/*
 * Converts the RF PT100 logger's property block to and from a byte payload for the RF
 * ReadProperties and WriteProperties commands, keyed to FirmwareID.RfLoggerPT100 with the value 1.
 * After the FirmwareId and PropertyId header and the common settings, the layout groups fields by
 * kind, not by channel: both RTD measure bytes, then RTD 1's three coefficients, then RTD 2's,
 * then both simulator flags, then both simulator values. The read answer adds firmware, PCB and
 * RPC identification at the end. SerializeWriteParameter stops at Simulator2Value, so those
 * identification fields are read but never written.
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
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfLoggerPT100, 1)]
    public class PropertiesData2_RfLoggerPT100 : PropertiesData, IPropertiesData_FDA, IPropertiesData_LEDBlinkMode, IPropertiesData_BatteryCapacity, IPropertiesData_Rtd1, IPropertiesData_Rtd2, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public FirmwareID FirmwareId { get; set; }
        public ushort PropertyId { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        /// <summary>
        /// On the wire both measure bytes come before any coefficient, so Rtd2Measure sits between
        /// Rtd1Measure and the coefficients of RTD 1.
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
        /// The simulator values are read and written whatever the matching enable flag holds. A
        /// disabled channel still occupies its float slot.
        /// </summary>
        public bool Simulator1Enable { get; set; }
        public bool Simulator2Enable { get; set; }
        public float Simulator1Value { get; set; }
        public float Simulator2Value { get; set; }
        /// <summary>
        /// FirmwareVersion through RPCDate exist only in the read answer.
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
                // Each read advances the stream, so this sequence is the offset map of the answer.
                // It must stay in step with SerializeWriteParameter for every field that both
                // methods cover.
                Rtd1Measure = (RTDMeasure)r.ReadBYTE();
                Rtd2Measure = (RTDMeasure)r.ReadBYTE();
                Rtd1CoefficientA = r.ReadFloat();
                Rtd1CoefficientB = r.ReadFloat();
                Rtd1CoefficientC = r.ReadFloat();
                Rtd2CoefficientA = r.ReadFloat();
                Rtd2CoefficientB = r.ReadFloat();
                Rtd2CoefficientC = r.ReadFloat();
                // The flags are read with ReadBool and written with the bool Write overload, so
                // both extension methods must agree on the flag's width.
                Simulator1Enable = r.ReadBool();
                Simulator2Enable = r.ReadBool();
                Simulator1Value = r.ReadFloat();
                Simulator2Value = r.ReadFloat();
                FirmwareVersion = r.ReadUShort();
                PCBNumber = r.ReadUShort();
                PCBVersion = r.ReadUShort();
                RPCId = r.ReadBYTE();
                // RPCDate is the last field consumed; bytes after it are ignored.
                RPCDate = r.ReadDateTime();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // Same order as the read, ending after Simulator2Value without the identification
                // trailer.
                w.Write((ushort)FirmwareId);
                w.Write(PropertyId);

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

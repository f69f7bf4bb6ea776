/*
 * Holds the full settings block of an HC2A device as editable properties and converts it to and
 * from the byte payload used by the read and write properties commands named in the class
 * attributes. SerializeWriteParameter writes each setting to a MemoryStream in a fixed order.
 * DeserializeReadAnswer reads that same order back, so the two methods share one layout: a field
 * added, removed or moved in one must change the same way in the other. Several enum settings are
 * stored as protected bytes behind enum-typed wrappers, so the reader can assign raw bytes
 * directly. The property id read from the device is kept and sent first on write.
 */
using galsaVex.Enums;
using System.ComponentModel;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// The attributes bind this class to the read and write properties Modbus commands and to
    /// FirmwareID.HC2A with id value 1. The interface list exposes the same properties through
    /// narrower views such as alarms, outputs, units and simulation.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.HC2A, 1)]
    public class PropertiesData_HC2A : PropertiesData, IPropertiesData_ProbeCalculation, ISerializeWriteParameter, IPropertiesData_ModbusConfig_Transmitter, IPropertiesData_Modbus_RTU, IPropertiesData_UnitSelection, IPropertiesData_Output1, IPropertiesData_Output2,
        IPropertiesData_OutputSettings, IPropertiesData_Alarm1, IPropertiesData_Alarm2, IPropertiesData_Alarm3, IPropertiesData_HumiSimulation, IPropertiesData_TempSimulation,
        IPropertiesData_CalcSimulation, IPropertiesData_HC2UAdditionalSettings, IDeserializeReadAnswer
    {
        /// <summary>
        /// Category attributes only group the properties for display in a property grid; they have
        /// no effect on the byte layout, which is set only by the two methods below.
        /// </summary>
        [Category("Device")]
        public string DeviceDescription { get; set; }
        [Category("Device")]
        public string FreeText { get; set; }
        [Category("Device")]
        public byte DeviceFilter { get; set; }
        [Category("Device")]
        public MeasurementFilter MeasurementFilter { get; set; }
        [Category("Device")]
        public bool HumiLimit { get; set; }
        [Category("Device")]
        public LowPowerMode LowPowerMode { get; set; }
        [Category("Device")]
        public bool CondensationWarning { get; set; }
        [Category("Device")]
        public byte NoOutputChange { get; set; }
        [Category("Device")]
        public ProbeCalculation Calculation { get => (ProbeCalculation)CalculationByte; set => CalculationByte = (byte)value; }
        [Category("Device")]
        public float AmbiPressure { get; set; }

        /// <summary>
        /// DeserializeReadAnswer fills this backing byte directly, so reading never goes through
        /// the enum type.
        /// </summary>
        protected byte CalculationByte { get; set; }

        [Category("Alarm Humi")]
        public bool Alarm1Enable { get; set; }
        [Category("Alarm Humi")]
        public float Alarm1Hi { get; set; }
        [Category("Alarm Humi")]
        public float Alarm1Low { get; set; }
        [Category("Alarm Humi")]
        public float Alarm1Hysterese { get; set; }
        [Category("Alarm Temp")]
        public bool Alarm2Enable { get; set; }
        [Category("Alarm Temp")]
        public float Alarm2Hi { get; set; }
        [Category("Alarm Temp")]
        public float Alarm2Low { get; set; }
        [Category("Alarm Temp")]
        public float Alarm2Hysterese { get; set; }
        [Category("Alarm Calc")]
        public bool Alarm3Enable { get; set; }
        [Category("Alarm Calc")]
        public float Alarm3Hi { get; set; }
        [Category("Alarm Calc")]
        public float Alarm3Low { get; set; }
        [Category("Alarm Calc")]
        public float Alarm3Hysterese { get; set; }

        [Category("FixValueHumi")]
        public bool HumiSimulationEnable { get; set; }
        [Category("FixValueHumi")]
        public float HumiSimulationValue { get; set; }
        [Category("FixValueTemp")]
        public bool TempSimulationEnable { get; set; }
        [Category("FixValueTemp")]
        public float TempSimulationValue { get; set; }
        [Category("FixValueCalc")]
        public bool CalcSimulationEnable { get; set; }
        [Category("FixValueCalc")]
        public float CalcSimulationValue { get; set; }
        [Category("Fixed Values")]
        public ErrorValue ValueOnError { get; set; }
        /// <summary>
        /// This follows the same byte-backed pattern as CalculationByte: the read path stores the
        /// raw byte and Output1Select presents it as OutputSource.
        /// </summary>
        protected byte Output1SelectByte { get; set; }
        [Category("Analog Out 1")]
        public OutputSource Output1Select { get => (OutputSource)Output1SelectByte; set => Output1SelectByte = (byte)value; }
        [Category("Analog Out 1")]
        public OutputRange Output1Range { get; set; }
        [Category("Analog Out 1")]
        public float Output1ScaleLow { get; set; }
        [Category("Analog Out 1")]
        public float Output1ScaleHi { get; set; }
        protected byte Output2SelectByte { get; set; }
        [Category("Analog Out 2")]
        public OutputSource Output2Select { get => (OutputSource)Output2SelectByte; set => Output2SelectByte = (byte)value; }
        [Category("Analog Out 2")]
        public OutputRange Output2Range { get; set; }
        [Category("Analog Out 2")]
        public float Output2ScaleLow { get; set; }
        [Category("Analog Out 2")]
        public float Output2ScaleHi { get; set; }
        [Category("Analog Out")]
        public bool LoadCompensationEnable { get; set; }
        [Category("Analog Out")]
        public bool OutputEnable { get; set; }

        /// <summary>
        /// This starts empty rather than null until DeserializeReadAnswer or a caller sets it; the
        /// two 24-wide text properties have no initialiser.
        /// </summary>
        [Category("Units")]
        public string UnitHumi { get; set; } = string.Empty;
        [Category("Units")]
        public UnitType UnitSelectionHumi { get; set; }
        [Category("Units")]
        public UnitType UnitSelectionTemp { get; set; }
        [Category("Units")]
        public UnitType UnitSelectionCalc { get; set; }
        [Category("RS485 Settings")]
        public byte Address { get; set; }
        /// <summary>
        /// This is the byte form of ModbusByteOrder, filled raw by the reader like the other
        /// byte-backed settings.
        /// </summary>
        protected byte ModbusByteOrderByte { get; set; }
        [Category("RS485 Settings")]
        public ModbusFloatOrderTypeTransmitter ModbusByteOrder { get => (ModbusFloatOrderTypeTransmitter)ModbusByteOrderByte; set => ModbusByteOrderByte = (byte)value; }

        /// <summary>
        /// Within this class only DeserializeReadAnswer sets this, from the first field of the
        /// device answer. The public PropertyId is read-only, so a new instance writes its default
        /// of 0 until a read has happened.
        /// </summary>
        protected ushort PropertyIdInternal { get; set; }

        public ushort PropertyId => PropertyIdInternal;

        /// <summary>
        /// The result comes from ToArray, which copies the written content out before the using
        /// block disposes the stream.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream stream = new())
            {
                // The property id from the last read goes first, matching the first field
                // DeserializeReadAnswer consumes.
                stream.Write(PropertyId);
                // Both text fields are written with width 24, and the reader uses ReadString(24).
                // Keep the two widths in agreement, or every later field shifts.
                stream.Write(DeviceDescription, 24);
                stream.Write(FreeText, 24);
                stream.Write(DeviceFilter);
                stream.Write((byte)MeasurementFilter);
                stream.Write(HumiLimit);
                stream.Write((byte)LowPowerMode);
                stream.Write(CondensationWarning);
                stream.Write(NoOutputChange);
                stream.Write((byte)Calculation);
                stream.Write(AmbiPressure);
                stream.Write(Alarm1Enable);
                stream.Write(Alarm1Hi);
                stream.Write(Alarm1Low);
                stream.Write(Alarm1Hysterese);
                stream.Write(Alarm2Enable);
                stream.Write(Alarm2Hi);
                stream.Write(Alarm2Low);
                stream.Write(Alarm2Hysterese);
                stream.Write(Alarm3Enable);
                stream.Write(Alarm3Hi);
                stream.Write(Alarm3Low);
                stream.Write(Alarm3Hysterese);
                stream.Write(HumiSimulationEnable);
                stream.Write(HumiSimulationValue);
                stream.Write(TempSimulationEnable);
                stream.Write(TempSimulationValue);
                stream.Write(CalcSimulationEnable);
                stream.Write(CalcSimulationValue);
                stream.Write((byte)ValueOnError);
                stream.Write((byte)Output1Select);
                stream.Write((byte)Output1Range);
                // High scale is written before low, unlike the declaration order. The reader
                // follows the same high-then-low order, so both outputs must keep it.
                stream.Write(Output1ScaleHi);
                stream.Write(Output1ScaleLow);
                stream.Write((byte)Output2Select);
                stream.Write((byte)Output2Range);
                stream.Write(Output2ScaleHi);
                stream.Write(Output2ScaleLow);
                stream.Write(LoadCompensationEnable);
                stream.Write(OutputEnable);
                // Unit text uses width 6, matching ReadString(6) on the read side.
                stream.Write(UnitHumi, 6);
                stream.Write((byte)UnitSelectionHumi);
                stream.Write((byte)UnitSelectionTemp);
                stream.Write((byte)UnitSelectionCalc);
                // Address is a byte property but is written as a ushort, so it takes the width
                // that ReadUShort consumes on the read side. For example, address 12 goes out as
                // the ushort 12.
                stream.Write((ushort)Address);
                stream.Write((byte)ModbusByteOrder);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Fills every property from a device answer, in the same order SerializeWriteParameter
        /// writes them. This method checks no length or range itself, so the payload must follow
        /// this layout from its first byte.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream stream = new(data))
            {
                // The id is kept for the next SerializeWriteParameter call.
                PropertyIdInternal = (ushort)stream.ReadUShort();
                DeviceDescription = stream.ReadString(24);
                FreeText = stream.ReadString(24);
                DeviceFilter = stream.ReadBYTE();
                MeasurementFilter = (MeasurementFilter)stream.ReadBYTE();
                HumiLimit = stream.ReadBool();
                // This field is read with the standard Stream.ReadByte, casting its int result to
                // byte, instead of the ReadBYTE helper used for the neighbouring byte fields.
                LowPowerMode = (LowPowerMode)(byte)stream.ReadByte();
                CondensationWarning = stream.ReadBool();
                NoOutputChange = stream.ReadBYTE();
                // The byte is stored raw; Calculation converts it when accessed.
                CalculationByte = stream.ReadBYTE();
                AmbiPressure = stream.ReadFloat();
                Alarm1Enable = stream.ReadBool();
                Alarm1Hi = stream.ReadFloat();
                Alarm1Low = stream.ReadFloat();
                Alarm1Hysterese = stream.ReadFloat();
                Alarm2Enable = stream.ReadBool();
                Alarm2Hi = stream.ReadFloat();
                Alarm2Low = stream.ReadFloat();
                Alarm2Hysterese = stream.ReadFloat();
                Alarm3Enable = stream.ReadBool();
                Alarm3Hi = stream.ReadFloat();
                Alarm3Low = stream.ReadFloat();
                Alarm3Hysterese = stream.ReadFloat();
                HumiSimulationEnable = stream.ReadBool();
                HumiSimulationValue = stream.ReadFloat();
                TempSimulationEnable = stream.ReadBool();
                TempSimulationValue = stream.ReadFloat();
                CalcSimulationEnable = stream.ReadBool();
                CalcSimulationValue = stream.ReadFloat();
                ValueOnError = (ErrorValue)stream.ReadBYTE();
                Output1SelectByte = stream.ReadBYTE();
                Output1Range = (OutputRange)stream.ReadBYTE();
                Output1ScaleHi = stream.ReadFloat();
                Output1ScaleLow = stream.ReadFloat();
                Output2SelectByte = stream.ReadBYTE();
                Output2Range = (OutputRange)stream.ReadBYTE();
                Output2ScaleHi = stream.ReadFloat();
                Output2ScaleLow = stream.ReadFloat();
                LoadCompensationEnable = stream.ReadBool();
                OutputEnable = stream.ReadBool();
                UnitHumi = stream.ReadString(6);
                UnitSelectionHumi = (UnitType)stream.ReadBYTE();
                UnitSelectionTemp = (UnitType)stream.ReadBYTE();
                UnitSelectionCalc = (UnitType)stream.ReadBYTE();
                // This reads the ushort-width field and keeps only its low 8 bits through the byte
                // cast; a value of 261 would become 5.
                Address = (byte)stream.ReadUShort();
                ModbusByteOrderByte = stream.ReadBYTE();
            }
        }
    }
}

/*
 * Describes the settings payload of HF3A devices, with HF32A as a variant, on top of the shared
 * HC2A-style base class that holds the stored fields. HF3A adds typed views over the base's
 * byte-backed values and its own SerializeWriteParameter. That method follows the HC2A write order
 * but inserts ProbeAdjustInterval, a block of display settings and three serial line settings.
 * HF32A changes only how DisplayBrightness is presented.
 */
using galsaVex.Enums;
using System.ComponentModel;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// This class is bound to FirmwareID.HF3A with id value 1 and to the same read and write
    /// properties commands as HC2A.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.HF3A, 1)]
    public class PropertiesData_HF3A : PropertiesDataHC2A_Base, IPropertiesData_SelectedCalcTypeTransmitter, IPropertiesData_ModbusConfig_Transmitter, ISerializeWriteParameter
    {
        /// <summary>
        /// This reads the base's CalculationByte as a TransmitterCalculation rather than the
        /// ProbeCalculation used by PropertiesData_HC2A, so the same stored byte is named through a
        /// different enum.
        /// </summary>
        [Category("Device")]
        public TransmitterCalculation Calculation { get => (TransmitterCalculation)CalculationByte; set => CalculationByte = (byte)value; }

        [Category("Analog Out 1")]
        public OutputSource Output1Select { get => (OutputSource)Output1SelectByte; set => Output1SelectByte = (byte)value; }

        [Category("Analog Out 2")]
        public OutputSource Output2Select { get => (OutputSource)Output2SelectByte; set => Output2SelectByte = (byte)value; }

        [Category("RS485 Settings")]
        public ModbusFloatOrderTypeTransmitter ModbusByteOrder { get => (ModbusFloatOrderTypeTransmitter)ModbusByteOrderByte; set => ModbusByteOrderByte = (byte)value; }

        /// <summary>
        /// The write order must match the layout used when the device answer is read. Compared with
        /// PropertiesData_HC2A, ProbeAdjustInterval follows NoOutputChange and the display fields
        /// follow the third alarm.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream stream = new())
            {
                stream.Write(PropertyId);
                stream.Write(DeviceDescription, 24);
                stream.Write(FreeText, 24);
                stream.Write(DeviceFilter);
                stream.Write((byte)MeasurementFilter);
                stream.Write(HumiLimit);
                stream.Write((byte)LowPowerMode);
                stream.Write(CondensationWarning);
                stream.Write(NoOutputChange);
                stream.Write(ProbeAdjustInterval);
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
                // Brightness, contrast and decimals are enums written as single bytes; the other
                // display fields go through their own Write overloads.
                stream.Write(DisplayLine3);
                stream.Write((byte)DisplayBrightness);
                stream.Write((byte)DisplayContrast);
                stream.Write(DisplayUpsideDown);
                stream.Write(DisplayTrend);
                stream.Write((byte)DisplayDecimal);
                stream.Write(HumiSimulationEnable);
                stream.Write(HumiSimulationValue);
                stream.Write(TempSimulationEnable);
                stream.Write(TempSimulationValue);
                stream.Write(CalcSimulationEnable);
                stream.Write(CalcSimulationValue);
                stream.Write((byte)ValueOnError);
                stream.Write((byte)Output1Select);
                stream.Write((byte)Output1Range);
                stream.Write(Output1ScaleHi);
                stream.Write(Output1ScaleLow);
                stream.Write((byte)Output2Select);
                stream.Write((byte)Output2Range);
                stream.Write(Output2ScaleHi);
                stream.Write(Output2ScaleLow);
                stream.Write(LoadCompensationEnable);
                stream.Write(OutputEnable);
                stream.Write(UnitHumi, 6);
                stream.Write((byte)UnitSelectionHumi);
                stream.Write((byte)UnitSelectionTemp);
                stream.Write((byte)UnitSelectionCalc);
                // Address is widened to ushort as in HC2A; the three serial line settings after
                // the byte order are additions to this layout.
                stream.Write((ushort)Address);
                stream.Write((byte)ModbusByteOrder);
                stream.Write((byte)ModbusBaudrate);
                stream.Write((byte)ModbusParityBit);
                stream.Write((byte)ModbusStopBit);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// HF32A reuses the whole HF3A layout under its own firmware id; only the brightness property
    /// differs.
    /// </summary>
    [FirmwareIdPropertyIdIdentify(FirmwareID.HF32A, 1)]
    public class PropertiesData_HF32A : PropertiesData_HF3A
    {
        /// <summary>
        /// Browsable(false) hides brightness from property grids, but SerializeWriteParameter reads
        /// DisplayBrightness through virtual dispatch, so this override's value is still written.
        /// </summary>
        [Browsable(false)]
        public override DisplayBrightness DisplayBrightness { get; set; }
    }
}

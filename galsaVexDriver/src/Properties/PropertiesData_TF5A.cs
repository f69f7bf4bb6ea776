/*
 * Builds the write payload for an HF3A transmitter's properties (property id 16) on top of fields
 * inherited from PropertiesDataHC2A_Base. Several settings are held as raw bytes, and this class
 * exposes them as typed enums whose setters write the byte back, so the typed and raw views always
 * hold the same value. SerializeWriteParameter then emits the device, alarm, display, simulation,
 * output, unit and RS485 fields in one fixed order.
 */
using System.ComponentModel;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.HF3A, 16)]
public class PropertiesData_TF5A : PropertiesDataHC2A_Base, IPropertiesData_ModbusConfig_Transmitter, ISerializeWriteParameter
{
    [Category("Device")]
    public TransmitterCalculation Calculation => (TransmitterCalculation)CalculationByte;

    [Category("Analog Out 1")]
    public OutputSourceTemp Output1Select
    {
        get => (OutputSourceTemp)Output1SelectByte;
        set => Output1SelectByte = (byte)value;
    }

    [Category("Analog Out 2")]
    public OutputSourceTemp Output2Select
    {
        get => (OutputSourceTemp)Output2SelectByte;
        set => Output2SelectByte = (byte)value;
    }

    [Category("RS485 Settings")]
    public ModbusFloatOrderTypeTransmitter ModbusByteOrder
    {
        get => (ModbusFloatOrderTypeTransmitter)ModbusByteOrderByte;
        set => ModbusByteOrderByte = (byte)value;
    }

    public byte[] SerializeWriteParameter()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(PropertyId);

            ms.Write(DeviceDescription, 24);
            ms.Write(FreeText, 24);

            ms.Write(DeviceFilter);

            ms.Write((byte)MeasurementFilter);

            ms.Write(HumiLimit);

            ms.Write((byte)LowPowerMode);
            ms.Write(CondensationWarning);
            ms.Write(NoOutputChange);
            // The zero byte written after this fills one position in the payload; removing it
            // would move AmbiPressure and every later field forward by one byte.
            ms.Write(ProbeAdjustInterval);

            // Dummy
            ms.Write((byte)0);

            ms.Write(AmbiPressure);

            // ALRM
            ms.Write(Alarm1Enable);
            ms.Write(Alarm1Hi);
            ms.Write(Alarm1Low);
            ms.Write(Alarm1Hysterese);

            ms.Write(Alarm2Enable);
            ms.Write(Alarm2Hi);
            ms.Write(Alarm2Low);
            ms.Write(Alarm2Hysterese);

            ms.Write(Alarm3Enable);
            ms.Write(Alarm3Hi);
            ms.Write(Alarm3Low);
            ms.Write(Alarm3Hysterese);

            ms.Write(DisplayLine3);

            // DisplayBrightness is still written for PropertiesData_TF52A, where it is only hidden
            // from browsing, so the subclass produces the same layout.
            ms.Write((byte)DisplayBrightness);
            ms.Write((byte)DisplayContrast);
            ms.Write(DisplayUpsideDown);
            ms.Write(DisplayTrend);
            ms.Write((byte)DisplayDecimal);

            ms.Write(HumiSimulationEnable);
            ms.Write(HumiSimulationValue);
            ms.Write(TempSimulationEnable);
            ms.Write(TempSimulationValue);
            ms.Write(CalcSimulationEnable);
            ms.Write(CalcSimulationValue);

            ms.Write((byte)ValueOnError);

            ms.Write((byte)Output1Select);
            ms.Write((byte)Output1Range);
            ms.Write(Output1ScaleHi);
            ms.Write(Output1ScaleLow);

            ms.Write((byte)Output2Select);
            ms.Write((byte)Output2Range);
            ms.Write(Output2ScaleHi);
            ms.Write(Output2ScaleLow);

            ms.Write(LoadCompensationEnable);
            ms.Write(OutputEnable);

            ms.Write(UnitHumi, 6);
            ms.Write((byte)UnitSelectionHumi);
            ms.Write((byte)UnitSelectionTemp);
            ms.Write((byte)UnitSelectionCalc);

            // Cast to ushort so the ushort Write overload is used whatever the type of Address is;
            // the four RS485 settings after it are each cast to a single byte.
            ms.Write((ushort)Address);
            ms.Write((byte)ModbusByteOrder);
            ms.Write((byte)ModbusBaudrate);
            ms.Write((byte)ModbusParityBit);
            ms.Write((byte)ModbusStopBit);

            return ms.ToArray();
        }
    }
}

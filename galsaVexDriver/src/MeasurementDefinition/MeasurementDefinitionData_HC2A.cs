/*
 * Extends the TCD measurement definition for the HF3A and HF32A firmwares with internal
 * temperature limits, Tk limits, three PT100 coefficients, and humidity sensor factors and gains.
 * Both methods override the TCD ones but repeat its leading fields themselves instead of calling
 * the base, then continue with the extra fields. Read and write therefore share one flat layout,
 * and any field that is added, removed or moved must change in both methods at the same place.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition;

[ModbusReadCmd(ModBusCommand.ReadMeasureDefinition)]
[ModbusWriteCmd(ModBusCommand.WriteMeasureDefinition)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
public class MeasurementDefinitionData_HC2A : MeasurementDefinitionData_TCD, IMeasureDefinitionData_TkDefinitions, IMeasureDefinitionData_InternalTemperatureLimits, IMeasureDefinitionData_PT100Coefficient, IMeasureDefinitionData_SensorHumiSpecs
{
	public float MinIntTemperatur { get; set; }

	public float MaxIntTemperatur { get; set; }

	public float TkLimitHighTemp { get; set; }

	public float TkLimitLowTemp { get; set; }

	public float TkLimitThreshLimit { get; set; }

	public double PT100CoeffA { get; set; }

	public double PT100CoeffB { get; set; }

	public double PT100CoeffC { get; set; }

	public float HumiSensorHub { get; set; }

	public float HumiSensorFactorA0 { get; set; }

	public float HumiSensorFactorA1 { get; set; }

	public float HumiSensorFactorA2 { get; set; }

	public float HumiSensorFactorA3 { get; set; }

	public float HumiSensorFactorA4 { get; set; }

	public float HumiSensorGainWall { get; set; }

	public float HumiSensorGainDuct { get; set; }

	public float HumiSensorGain2mCable { get; set; }

	public float HumiSensorGain5mCable { get; set; }

	public float HumiSensorGainCustom { get; set; }

	/// <summary>
	/// Reads the fields strictly in layout order. The stream position carries from one read to the
	/// next, so one wrong size or order shifts every later field.
	/// </summary>
	public override void DeserializeReadAnswer(byte[] data)
	{
		using MemoryStream memoryStream = new MemoryStream(data);
		StartupTime = memoryStream.ReadUShort();
		MeasureDuration = memoryStream.ReadUShort();
		CurrentConsumption = memoryStream.ReadUShort();
		MinSupplyVoltage = memoryStream.ReadUShort();
		Value1Type = (MeasurePointType)memoryStream.ReadBYTE();
		Value1Min = memoryStream.ReadFloat();
		Value1Max = memoryStream.ReadFloat();
		Value2Type = (MeasurePointType)memoryStream.ReadBYTE();
		Value2Min = memoryStream.ReadFloat();
		Value2Max = memoryStream.ReadFloat();
		MinIntTemperatur = memoryStream.ReadFloat();
		MaxIntTemperatur = memoryStream.ReadFloat();
		TkLimitHighTemp = memoryStream.ReadFloat();
		TkLimitLowTemp = memoryStream.ReadFloat();
		TkLimitThreshLimit = memoryStream.ReadFloat();
		// The PT100 coefficients are the only doubles in the layout; every other value after the
		// header is a float or a type byte.
		PT100CoeffA = memoryStream.ReadDouble();
		PT100CoeffB = memoryStream.ReadDouble();
		PT100CoeffC = memoryStream.ReadDouble();
		// The humidity sensor block follows: the hub, the five factors A0 to A4, and then five
		// gain values.
		HumiSensorHub = memoryStream.ReadFloat();
		HumiSensorFactorA0 = memoryStream.ReadFloat();
		HumiSensorFactorA1 = memoryStream.ReadFloat();
		HumiSensorFactorA2 = memoryStream.ReadFloat();
		HumiSensorFactorA3 = memoryStream.ReadFloat();
		HumiSensorFactorA4 = memoryStream.ReadFloat();
		HumiSensorGainWall = memoryStream.ReadFloat();
		HumiSensorGainDuct = memoryStream.ReadFloat();
		HumiSensorGain2mCable = memoryStream.ReadFloat();
		HumiSensorGain5mCable = memoryStream.ReadFloat();
		HumiSensorGainCustom = memoryStream.ReadFloat();
	}

	/// <summary>
	/// Writes the same fields in the same order and types that DeserializeReadAnswer reads, so a
	/// buffer built here parses back into equal values.
	/// </summary>
	public override byte[] SerializeWriteParameter()
	{
		using MemoryStream memoryStream = new MemoryStream();
		memoryStream.Write(StartupTime);
		memoryStream.Write(MeasureDuration);
		memoryStream.Write(CurrentConsumption);
		memoryStream.Write(MinSupplyVoltage);
		memoryStream.Write((byte)Value1Type);
		memoryStream.Write(Value1Min);
		memoryStream.Write(Value1Max);
		memoryStream.Write((byte)Value2Type);
		memoryStream.Write(Value2Min);
		memoryStream.Write(Value2Max);
		memoryStream.Write(MinIntTemperatur);
		memoryStream.Write(MaxIntTemperatur);
		memoryStream.Write(TkLimitHighTemp);
		memoryStream.Write(TkLimitLowTemp);
		memoryStream.Write(TkLimitThreshLimit);
		// Doubles are written here to match the ReadDouble calls for the PT100 coefficients.
		memoryStream.Write(PT100CoeffA);
		memoryStream.Write(PT100CoeffB);
		memoryStream.Write(PT100CoeffC);
		memoryStream.Write(HumiSensorHub);
		memoryStream.Write(HumiSensorFactorA0);
		memoryStream.Write(HumiSensorFactorA1);
		memoryStream.Write(HumiSensorFactorA2);
		memoryStream.Write(HumiSensorFactorA3);
		memoryStream.Write(HumiSensorFactorA4);
		memoryStream.Write(HumiSensorGainWall);
		memoryStream.Write(HumiSensorGainDuct);
		memoryStream.Write(HumiSensorGain2mCable);
		memoryStream.Write(HumiSensorGain5mCable);
		memoryStream.Write(HumiSensorGainCustom);
		return memoryStream.ToArray();
	}
}

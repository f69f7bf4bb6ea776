/*
 * Variant of the TCD measurement definition for the HC2A firmware. Its layout extends TCD's with
 * internal temperature limits, two Tk limits, three PT100 coefficients and one humidity sensor
 * gain. The overrides write out the base fields themselves and share one field order, so the two
 * methods must change together.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition;

[ModbusReadCmd(ModBusCommand.ReadMeasureDefinition)]
[ModbusWriteCmd(ModBusCommand.WriteMeasureDefinition)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
public class MeasurementDefinitionData_HC2U : MeasurementDefinitionData_TCD, IMeasureDefinitionData_TkDefinitions_HC2U, IMeasureDefinitionData_InternalTemperatureLimits, IMeasureDefinitionData_PT100Coefficient
{
	public float MinIntTemperatur { get; set; }

	public float MaxIntTemperatur { get; set; }

	public float TkLimitHighTemp { get; set; }

	public float TkLimitLowTemp { get; set; }

	public double PT100CoeffA { get; set; }

	public double PT100CoeffB { get; set; }

	public double PT100CoeffC { get; set; }

	public float HumiSensorGain { get; set; }

	/// <summary>
	/// Uses the same leading layout as TCD, then the extra fields. Unlike
	/// MeasurementDefinitionData_HC2A, there is no Tk threshold, and a single gain comes at the
	/// end.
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
		// Three doubles sit between the float blocks; reading them as floats would misplace
		// HumiSensorGain.
		PT100CoeffA = memoryStream.ReadDouble();
		PT100CoeffB = memoryStream.ReadDouble();
		PT100CoeffC = memoryStream.ReadDouble();
		HumiSensorGain = memoryStream.ReadFloat();
	}

	/// <summary>
	/// Mirrors DeserializeReadAnswer field for field, so the written buffer matches the read
	/// layout.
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
		// These doubles match the ReadDouble calls.
		memoryStream.Write(PT100CoeffA);
		memoryStream.Write(PT100CoeffB);
		memoryStream.Write(PT100CoeffC);
		memoryStream.Write(HumiSensorGain);
		return memoryStream.ToArray();
	}
}

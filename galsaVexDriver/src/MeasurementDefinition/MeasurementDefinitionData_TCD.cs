/*
 * Measurement definition for the TCD firmware, and the base of the HC2A and HC2U variants. Its
 * layout is four ushort hardware specs followed by two channels, each a type byte with a float
 * minimum and maximum. DeserializeReadAnswer and SerializeWriteParameter are virtual so subclasses
 * can replace the whole layout. Both use one field order, so a change to one must be matched in
 * the other.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.MeasurementDefinition;

[ModbusReadCmd(ModBusCommand.ReadMeasureDefinition)]
[ModbusWriteCmd(ModBusCommand.WriteMeasureDefinition)]
[FirmwareIdIdentify(FirmwareID.TCD)]
public class MeasurementDefinitionData_TCD : MeasurementDefinitionData, IMeasureDefinitionData_HWSpecs, IMeasureDefinitionData_Value1, IMeasureDefinitionData_Value2, IDeserializeReadAnswer, ISerializeWriteParameter
{
	public ushort StartupTime { get; set; }

	public ushort MeasureDuration { get; set; }

	public ushort CurrentConsumption { get; set; }

	public ushort MinSupplyVoltage { get; set; }

	public MeasurePointType Value1Type { get; set; }

	public float Value1Min { get; set; }

	public float Value1Max { get; set; }

	public MeasurePointType Value2Type { get; set; }

	public float Value2Min { get; set; }

	public float Value2Max { get; set; }

	/// <summary>
	/// Subclasses that override this do not call it, so they read the base fields themselves too.
	/// </summary>
	public virtual void DeserializeReadAnswer(byte[] data)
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
	}

	/// <summary>
	/// Emits exactly the fields read above, in the same order.
	/// </summary>
	public virtual byte[] SerializeWriteParameter()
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
		return memoryStream.ToArray();
	}
}

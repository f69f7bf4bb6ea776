/*
 * Reads and writes the measurement definition of the listed HCD firmwares. Reading parses four
 * ushorts and two channels, each with a type and a range. Write packs the same fields in the same
 * order without padding and sends them to EEPROM through the supplied write functions, in chunks
 * of up to 64 bytes starting at address 77.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Driver.EEPROM;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PortDriver;

namespace galsaVex.Driver.MeasurementDefinition;

[ModbusReadCmd(ModBusCommand.ReadMeasureDefinition)]
[ModbusWriteCmd(ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(FirmwareID.HCD)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
public class MeasurementDefinitionData_Probe : MeasurementDefinitionData, IMeasureDefinitionData_HWSpecs, IMeasureDefinitionData_Value1, IMeasureDefinitionData_Value2, IDeserializeReadAnswer, IObjectCustomWriter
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

	public void DeserializeReadAnswer(byte[] data)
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
	/// Builds the whole image first, then loops over the chunks. A non-zero status from any chunk
	/// stops the loop and is returned; otherwise the last chunk's NO_ERROR is returned.
	/// </summary>
	public async Task<PellaRa.Status> Write(IObjectCustomReadWriteFunctions functions)
	{
		byte[] customData = null;
		using (MemoryStream memoryStream = new MemoryStream())
		{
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
			customData = memoryStream.ToArray();
		}
		// One command object is reused; Address, Length and a freshly sized Data array are set
		// again on each pass.
		EEPROMData_Probe writeCmd = new EEPROMData_Probe();
		PellaRa.Status status = PellaRa.Status.NO_ERROR;
		using MemoryStream ms = new MemoryStream(customData);
		int readCount = 0;
		byte[] data = new byte[64];
		while ((readCount = ms.Read(data, 0, data.Length)) > 0)
		{
			// ms.Position - readCount is the chunk's start offset in the image, so an image longer
			// than 64 bytes would go out at address 77 and then at 141.
			writeCmd.Address = Convert.ToUInt16(77L + (ms.Position - readCount));
			// Convert.ToByte fits because a chunk never exceeds the 64-byte buffer.
			writeCmd.Length = Convert.ToByte(readCount);
			writeCmd.Data = new byte[readCount];
			Array.Copy(data, 0, writeCmd.Data, 0, readCount);
			status = await functions.Write(writeCmd);
			if (status != 0)
			{
				break;
			}
		}
		return status;
	}
}

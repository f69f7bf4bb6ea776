/*
 * Reads and writes the measurement definition of the listed clip firmwares. The read answer is
 * parsed as four ushorts followed by nine-byte channel records. Write builds a different, padded
 * layout and sends it to EEPROM through the supplied write functions, in chunks of at most 64
 * bytes starting at address 64.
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
[FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
[FirmwareIdIdentify(FirmwareID.Clip_CO2)]
public class MeasurementDefinitionData_Clip : MeasurementDefinitionData, IMeasureDefinitionData_HWSpecs, IMeasureDefinitionData_Values, IDeserializeReadAnswer, IObjectCustomWriter
{
	public ushort StartupTime { get; set; }

	public ushort MeasureDuration { get; set; }

	public ushort CurrentConsumption { get; set; }

	public ushort MinSupplyVoltage { get; set; }

	public MeasureDefinitionValue[] Values { get; set; }

	public void DeserializeReadAnswer(byte[] data)
	{
		using MemoryStream memoryStream = new MemoryStream(data);
		StartupTime = memoryStream.ReadUShort();
		MeasureDuration = memoryStream.ReadUShort();
		CurrentConsumption = memoryStream.ReadUShort();
		MinSupplyVoltage = memoryStream.ReadUShort();
		// Nine bytes per channel record: one type byte and two floats. Any remainder shorter than
		// nine bytes is ignored.
		long valueCount = (memoryStream.Length - memoryStream.Position) / 9;
		Values = new MeasureDefinitionValue[valueCount];
		for (int i = 0; i < Values.Length; i++)
		{
			Values[i] = new MeasureDefinitionValue
			{
				ValueType = (MeasurePointType)memoryStream.ReadBYTE(),
				ValueMin = memoryStream.ReadFloat(),
				ValueMax = memoryStream.ReadFloat()
			};
		}
	}

	/// <summary>
	/// Builds the whole padded image first, then writes it chunk by chunk. The first non-zero
	/// status stops the loop and is returned; otherwise the last chunk's NO_ERROR is returned.
	/// </summary>
	public async Task<PellaRa.Status> Write(IObjectCustomReadWriteFunctions functions)
	{
		byte[] customData = null;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// Each ushort is followed by two zero bytes, so every header field takes a four-byte
			// slot in the written image.
			memoryStream.Write(StartupTime);
			memoryStream.Write((byte)0);
			memoryStream.Write((byte)0);
			memoryStream.Write(MeasureDuration);
			memoryStream.Write((byte)0);
			memoryStream.Write((byte)0);
			memoryStream.Write(CurrentConsumption);
			memoryStream.Write((byte)0);
			memoryStream.Write((byte)0);
			memoryStream.Write(MinSupplyVoltage);
			memoryStream.Write((byte)0);
			memoryStream.Write((byte)0);
			MeasureDefinitionValue[] values = Values;
			foreach (MeasureDefinitionValue measureDefinitionValue in values)
			{
				memoryStream.Write((byte)measureDefinitionValue.ValueType);
				// Three zero bytes pad the type byte before the two range floats.
				memoryStream.Write((byte)0);
				memoryStream.Write((byte)0);
				memoryStream.Write((byte)0);
				memoryStream.Write(measureDefinitionValue.ValueMin);
				memoryStream.Write(measureDefinitionValue.ValueMax);
			}
			customData = memoryStream.ToArray();
		}
		EEPROMData_Clip writeCmd = new EEPROMData_Clip();
		PellaRa.Status status = PellaRa.Status.NO_ERROR;
		using MemoryStream ms = new MemoryStream(customData);
		int readCount = 0;
		byte[] data = new byte[64];
		while ((readCount = ms.Read(data, 0, data.Length)) > 0)
		{
			// ms.Position - readCount is the chunk's offset in the image. For example, a 76-byte
			// image goes out as 64 bytes at address 64 and then 12 bytes at address 128.
			writeCmd.Address = Convert.ToUInt16(64L + (ms.Position - readCount));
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

/*
 * Holds one measurement reading from the listed logger firmwares and fills itself from a raw read
 * answer. The answer starts with a fixed header of device flags, serial, measure time, status
 * flags, battery and probe serial, followed by as many measurement values as the remaining bytes
 * allow.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Measurement;

[ModbusReadCmd(ModBusCommand.ReadMeasurement)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class MeasurementData_WifiLogger : MeasurementData, IMeasurementData_DeviceTypeFlags, IMeasurementData_ProbeSerial, IMeasurementData_MeasureTime, IMeasurementData_Flags, IMeasurementData_Battery, IDeserializeReadAnswer
{
	public DeviceTypeFlags DeviceTypeFlags { get; set; }

	public int DeviceTypeFlagsNumeric => (int)DeviceTypeFlags;

	public override uint Serial { get; set; }

	public DateTime MeasureTime { get; set; }

	public DeviceStatusFlags Flags { get; set; }

	public byte Battery { get; set; }

	public uint ProbeSerial { get; set; }

	public override MeasurementValue[] Values { get; set; }

	public void DeserializeReadAnswer(byte[] data)
	{
		using MemoryStream memoryStream = new MemoryStream(data);
		DeviceTypeFlags = (DeviceTypeFlags)memoryStream.ReadInt();
		Serial = memoryStream.ReadUInt();
		MeasureTime = memoryStream.ReadDateTime();
		Flags = (DeviceStatusFlags)memoryStream.ReadBYTE();
		Battery = memoryStream.ReadBYTE();
		ProbeSerial = memoryStream.ReadUInt();
		// Each value record is treated as six bytes: a type byte, a flags byte and a float.
		// Integer division drops any leftover bytes, so 20 remaining bytes give three values and
		// leave two bytes unread.
		long valueCount = (memoryStream.Length - memoryStream.Position) / 6;
		Values = new MeasurementValue[valueCount];
		for (int i = 0; i < Values.Length; i++)
		{
			Values[i] = new MeasurementValue
			{
				ValueType = (MeasurePointType)memoryStream.ReadBYTE(),
				ValueFlags = (MeasurePointFlags)memoryStream.ReadBYTE(),
				Value = memoryStream.ReadFloat()
			};
		}
	}
}

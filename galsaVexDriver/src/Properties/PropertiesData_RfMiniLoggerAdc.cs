/*
 * Converts the RfMiniLoggerAdc property id 1 properties payload that is sent with the Modbus
 * ReadProperties and WriteProperties commands. Unlike the RF classes, this payload has no
 * FirmwareId or PropertyId header and no trailing firmware, PCB or RPC fields. It begins with the
 * two flags and ends at AdcMaxValue. The read and the write use the same order, so the two methods
 * produce and consume identical layouts.
 */
using System;
using galsaVex.Interfaces;
using System.Xml.Serialization;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerAdc, 1)]
public class PropertiesData_RfMiniLoggerAdc : PropertiesData, IPropertiesData_AdcSimulation, IPropertiesData_AdcParams, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public bool AdcSimulationEnable { get; set; }
    public bool LedFlashEnable { get; set; }
    public float AdcSimulationValue { get; set; }
    public UInt16 BatteryCapacity { get; set; }
    public float AdcMinValue { get; set; }
    public float AdcMaxValue { get; set; }
    /// <summary>
    /// Reads are positional: the status bytes are dropped, and BatteryCapacity comes before the
    /// min/max range.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        AdcSimulationEnable = stream.ReadBool();
        LedFlashEnable = stream.ReadBool();
        stream.ReadBYTE(); // IsValid
        stream.ReadBYTE(); // Loading
        AdcSimulationValue = stream.ReadFloat();
        BatteryCapacity = stream.ReadUShort();
        AdcMinValue = stream.ReadFloat();
        AdcMaxValue = stream.ReadFloat();
    }

    /// <summary>
    /// Zero goes into both status slots so that the byte order matches what DeserializeReadAnswer
    /// reads.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write(AdcSimulationEnable);
        stream.Write(LedFlashEnable);
        stream.WriteByte(0); // IsValid
        stream.WriteByte(0); // Loading
        stream.Write(AdcSimulationValue);
        stream.Write(BatteryCapacity);
        stream.Write(AdcMinValue);
        stream.Write(AdcMaxValue);
        return stream.ToArray();
    }
}

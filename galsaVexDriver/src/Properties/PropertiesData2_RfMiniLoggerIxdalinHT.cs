/*
 * Converts the property id 1 properties payload of an RfMiniLoggerIxdalinHT between bytes and
 * typed properties. Reads fill every property from a MemoryStream in one fixed order. Writes
 * produce the same order up to BatteryCapacity. This layout has no status bytes. Both enable flags
 * come first and then both values, humidity before temperature. LedFlashEnable comes after the
 * floats, unlike the RfMiniLogger layouts in the other classes here. The firmware, PCB and RPC
 * fields at the end are only read.
 */
using System;
using galsaVex.Interfaces;
using System.Xml.Serialization;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Properties;

/// <summary>
/// RfMiniLoggerIxdalinHT property id 1, which carries humidity and temperature simulation values.
/// </summary>
[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT, 1)]
public class PropertiesData2_RfMiniLoggerIxdalinHT : PropertiesData, IPropertiesData_HumiSimulation, IPropertiesData_TempSimulation, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }
    public UInt16 PropertyId { get; set; }
    public bool HumiSimulationEnable { get; set; }
    public bool TempSimulationEnable { get; set; }
    public float HumiSimulationValue { get; set; }
    public float TempSimulationValue { get; set; }
    public bool LedFlashEnable { get; set; }
    public UInt16 BatteryCapacity { get; set; }
    public UInt16 FirmwareVersion { get; set; }
    public UInt16 PCBNumber { get; set; }
    public UInt16 PCBVersion { get; set; }
    public byte RPCId{ get; set; }
    public DateTime RPCDate { get; set; }
    /// <summary>
    /// Each property is read by position, so the humidity/temperature order of both the flags and
    /// the values must stay paired with the write method.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        FirmwareId = (FirmwareID)stream.ReadUShort();
        PropertyId = stream.ReadUShort();
        HumiSimulationEnable = stream.ReadBool();
        TempSimulationEnable = stream.ReadBool();
        HumiSimulationValue = stream.ReadFloat();
        TempSimulationValue = stream.ReadFloat();
        // In this layout LedFlashEnable comes after the two simulation floats, not straight after
        // the enable flags.
        LedFlashEnable = stream.ReadBool();
        BatteryCapacity = stream.ReadUShort();
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// Every writable field is written in the same order as the read, with no placeholder bytes to
    /// fill. FirmwareVersion, the PCB fields, RPCId and RPCDate are left out.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(HumiSimulationEnable);
        stream.Write(TempSimulationEnable);
        stream.Write(HumiSimulationValue);
        stream.Write(TempSimulationValue);
        stream.Write(LedFlashEnable);
        stream.Write(BatteryCapacity);
        return stream.ToArray();
    }
}

/*
 * Converts the property id 1 properties payload of an RfMiniLoggerAdc between bytes and typed
 * properties over the RF read and write commands. The read fills every property from a
 * MemoryStream in one fixed order. The write produces only the leading part, from FirmwareId
 * through AdcMaxValue. This layout has no reserved bytes before FirmwareVersion. Its simulation
 * value comes straight after the two status bytes, and BatteryCapacity sits between that value and
 * the min/max range.
 */
using System;
using galsaVex.Interfaces;
using System.Xml.Serialization;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Properties;

[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerAdc, 1)]
public class PropertiesData2_RfMiniLoggerAdc : PropertiesData, IPropertiesData_AdcSimulation, IPropertiesData_AdcParams, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }
    public UInt16 PropertyId { get; set; }
    public bool AdcSimulationEnable { get; set; }
    public bool LedFlashEnable { get; set; }
    public float AdcSimulationValue { get; set; }
    public UInt16 BatteryCapacity { get; set; }
    public float AdcMinValue { get; set; }
    public float AdcMaxValue { get; set; }
    public UInt16 FirmwareVersion { get; set; }
    public UInt16 PCBNumber { get; set; }
    public UInt16 PCBVersion { get; set; }
    public byte RPCId{ get; set; }
    public DateTime RPCDate { get; set; }
    /// <summary>
    /// Order follows the payload exactly. For example, if BatteryCapacity were read after
    /// AdcMaxValue, its bytes would be taken from the middle of the range floats.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        FirmwareId = (FirmwareID)stream.ReadUShort();
        PropertyId = stream.ReadUShort();
        AdcSimulationEnable = stream.ReadBool();
        LedFlashEnable = stream.ReadBool();
        stream.ReadBYTE(); // IsValid
        stream.ReadBYTE(); // Loading
        AdcSimulationValue = stream.ReadFloat();
        BatteryCapacity = stream.ReadUShort();
        // The range bounds come after BatteryCapacity and are not next to AdcSimulationValue, and
        // the write keeps this same order.
        AdcMinValue = stream.ReadFloat();
        AdcMaxValue = stream.ReadFloat();
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// The output has the same order as the read up to AdcMaxValue. The firmware, PCB and RPC
    /// fields are filled by reads only and are not written back.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(AdcSimulationEnable);
        stream.Write(LedFlashEnable);
        // Both status slots are written as zero so that AdcSimulationValue keeps its place in the
        // layout.
        stream.WriteByte(0); // IsValid
        stream.WriteByte(0); // Loading
        stream.Write(AdcSimulationValue);
        stream.Write(BatteryCapacity);
        stream.Write(AdcMinValue);
        stream.Write(AdcMaxValue);
        return stream.ToArray();
    }
}

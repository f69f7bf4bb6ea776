/*
 * Converts the property id 2 properties payload of an RfMiniLoggerAdc between bytes and typed
 * properties. The layout follows the property id 1 ADC layout, except that the second status byte
 * carries AdcSubType, which is why this class also implements IPropertiesData_AdcSubType.
 * DeserializeReadAnswer fills every field from a MemoryStream in order. SerializeWriteParameter
 * writes FirmwareId through AdcMaxValue, with zero for IsValid and the current AdcSubType in its
 * slot. The firmware, PCB and RPC fields are only read.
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
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerAdc, 2)]
public class PropertiesData2_V2_RfMiniLoggerAdc : PropertiesData, IPropertiesData_AdcSimulation, IPropertiesData_AdcParams, IPropertiesData_AdcSubType, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }
    public UInt16 PropertyId { get; set; }
    public bool AdcSimulationEnable { get; set; }
    public bool LedFlashEnable { get; set; }
    public float AdcSimulationValue { get; set; }
    public UInt16 BatteryCapacity { get; set; }
    public float AdcMinValue { get; set; }
    public float AdcMaxValue { get; set; }
    public RfMiniAdcSubType AdcSubType { get; set; }
    public UInt16 FirmwareVersion { get; set; }
    public UInt16 PCBNumber { get; set; }
    public UInt16 PCBVersion { get; set; }
    public byte RPCId{ get; set; }
    public DateTime RPCDate { get; set; }
    /// <summary>
    /// Positional read, so this order must match SerializeWriteParameter for every field up to
    /// AdcMaxValue.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        FirmwareId = (FirmwareID)stream.ReadUShort();
        PropertyId = stream.ReadUShort();
        AdcSimulationEnable = stream.ReadBool();
        LedFlashEnable = stream.ReadBool();
        stream.ReadBYTE(); // IsValid
        // AdcSubType takes the byte that the property id 1 layout treats as Loading. The byte is
        // cast to the enum without a check, so a value the enum does not define is kept as a plain
        // number.
        AdcSubType = (RfMiniAdcSubType)stream.ReadBYTE();
        AdcSimulationValue = stream.ReadFloat();
        BatteryCapacity = stream.ReadUShort();
        AdcMinValue = stream.ReadFloat();
        AdcMaxValue = stream.ReadFloat();
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// The output ends at AdcMaxValue. The trailing firmware, PCB and RPC fields are not sent.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(AdcSimulationEnable);
        stream.Write(LedFlashEnable);
        stream.WriteByte(0); // IsValid
        // The subtype goes back into the second status slot as one byte. Writing zero here instead
        // would overwrite whatever subtype the read returned.
        stream.Write((byte)AdcSubType);
        stream.Write(AdcSimulationValue);
        stream.Write(BatteryCapacity);
        stream.Write(AdcMinValue);
        stream.Write(AdcMaxValue);
        
        return stream.ToArray();
    }
}

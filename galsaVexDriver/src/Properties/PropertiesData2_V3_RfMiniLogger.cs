/*
 * Converts the property id 3 properties payload of an RfMiniLogger between bytes and typed
 * properties. The order matches the property id 2 layout, with no reserved bytes after
 * BatteryCapacity, except that the second status byte holds NTCType as an RfMiniNtcType.
 * DeserializeReadAnswer fills every property from a MemoryStream in order. SerializeWriteParameter
 * writes FirmwareId through BatteryCapacity, putting zero in the IsValid slot and the current
 * NTCType after it. FirmwareVersion, the PCB fields, RPCId and RPCDate are only read.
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
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLogger, 3)]
public class PropertiesData2_V3_RfMiniLogger : PropertiesData, IPropertiesData_TempSimulation, IPropertiesData_NTCParams, IPropertiesData_BatteryCapacity, IPropertiesData_RfMiniNTCType, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }
    public UInt16 PropertyId { get; set; }
    public bool TempSimulationEnable { get; set; }
    public bool LedFlashEnable { get; set; }
    public RfMiniNtcType NTCType { get; set; }
    public float NTCR25 { get; set; }
    public float NTCBConst { get; set; }
    public float TempSimulationValue { get; set; }
    public UInt16 BatteryCapacity { get; set; }
    public UInt16 FirmwareVersion { get; set; }
    public UInt16 PCBNumber { get; set; }
    public UInt16 PCBVersion { get; set; }
    public byte RPCId{ get; set; }
    public DateTime RPCDate { get; set; }
    /// <summary>
    /// Every field is taken by position. Moving any read, even the IsValid byte that is thrown
    /// away, changes every later value.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        FirmwareId = (FirmwareID)stream.ReadUShort();
        PropertyId = stream.ReadUShort();
        TempSimulationEnable = stream.ReadBool();
        LedFlashEnable = stream.ReadBool();
        stream.ReadBYTE(); // IsValid
        // NTCType takes the status slot that earlier layouts throw away as Loading. The byte is
        // cast to RfMiniNtcType without a range check, so a value the enum does not define is kept
        // as a plain number.
        NTCType = (RfMiniNtcType)stream.ReadBYTE();
        NTCR25 = stream.ReadFloat();
        NTCBConst = stream.ReadFloat();
        TempSimulationValue = stream.ReadFloat();
        BatteryCapacity = stream.ReadUShort();
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// The write matches the read order up to BatteryCapacity and stops there.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(TempSimulationEnable);
        stream.Write(LedFlashEnable);
        stream.Write((byte)0); // IsValid
        // The NTC type is written back as a single byte in the same slot it was read from, so
        // NTCR25 keeps its position.
        stream.Write((byte)NTCType);
        stream.Write(NTCR25);
        stream.Write(NTCBConst);
        stream.Write(TempSimulationValue);
        stream.Write(BatteryCapacity);
        return stream.ToArray();
    }
}

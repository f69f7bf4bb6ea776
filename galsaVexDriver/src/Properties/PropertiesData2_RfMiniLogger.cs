/*
 * Converts the property id 1 properties payload of an RfMiniLogger between a byte buffer and typed
 * properties, using one fixed field order. DeserializeReadAnswer reads each field in turn from a
 * MemoryStream over the read answer and throws away the status and reserved bytes.
 * SerializeWriteParameter writes only the editable front part of that same layout. The two methods
 * share nothing but the public properties, so a read followed by a write sends back whatever the
 * read filled in, plus any edits made in between.
 */
using System;
using galsaVex.Interfaces;
using System.Xml.Serialization;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Properties;

/// <summary>
/// The attributes tie this class to the RF ReadProperties and WriteProperties commands and to
/// firmware RfMiniLogger with property id 1.
/// </summary>
[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLogger, 1)]
public class PropertiesData2_RfMiniLogger : PropertiesData, IPropertiesData_TempSimulation, IPropertiesData_NTCParams, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }
    public UInt16 PropertyId { get; set; }
    public bool TempSimulationEnable { get; set; }
    public bool LedFlashEnable { get; set; }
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
    /// Fields have no tags and are found only by their position, so moving or removing any read,
    /// even one whose value is thrown away, shifts every later field. What a buffer shorter than
    /// the full layout does depends on the stream read helpers.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        FirmwareId = (FirmwareID)stream.ReadUShort();
        PropertyId = stream.ReadUShort();
        TempSimulationEnable = stream.ReadBool();
        LedFlashEnable = stream.ReadBool();
        stream.ReadBYTE(); // IsValid
        stream.ReadBYTE(); // Loading
        NTCR25 = stream.ReadFloat();
        NTCBConst = stream.ReadFloat();
        TempSimulationValue = stream.ReadFloat();
        BatteryCapacity = stream.ReadUShort();
        // These two reserved bytes lie between BatteryCapacity and FirmwareVersion, and reading
        // past them keeps FirmwareVersion and the later fields in line.
        stream.ReadBYTE(); // reserved
        stream.ReadBYTE(); // reserved
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// Output ends at BatteryCapacity. The reserved bytes, FirmwareVersion, the PCB fields, RPCId
    /// and RPCDate are filled by reads only and are never sent.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(TempSimulationEnable);
        stream.Write(LedFlashEnable);
        // Zero goes into both status slots whatever the read returned, and keeping the slots makes
        // NTCR25 land where DeserializeReadAnswer expects it.
        stream.WriteByte(0); // IsValid
        stream.WriteByte(0); // Loading
        stream.Write(NTCR25);
        stream.Write(NTCBConst);
        stream.Write(TempSimulationValue);
        stream.Write(BatteryCapacity);
        return stream.ToArray();
    }
}

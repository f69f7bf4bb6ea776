/*
 * Converts the property id 2 properties payload of an RfMiniLogger between bytes and typed
 * properties. The field order is the same as the property id 1 layout in
 * PropertiesData2_RfMiniLogger, except that no reserved bytes follow BatteryCapacity.
 * DeserializeReadAnswer reads every field from a MemoryStream and throws away the two status
 * bytes. SerializeWriteParameter writes the leading part through BatteryCapacity and puts zero in
 * the status slots. The firmware, PCB and RPC fields are only read.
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
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLogger, 2)]
public class PropertiesData2_V2_RfMiniLogger : PropertiesData, IPropertiesData_TempSimulation, IPropertiesData_NTCParams, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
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
    /// All reads are positional. The two status bytes are read and dropped only to reach NTCR25.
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
        // FirmwareVersion comes straight after BatteryCapacity here. The property id 1 layout puts
        // two reserved bytes in between, so the two classes cannot read each other's answers.
        FirmwareVersion = stream.ReadUShort();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();
    }

    /// <summary>
    /// The write matches the read order up to BatteryCapacity, and nothing after BatteryCapacity is
    /// sent.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((UInt16)FirmwareId);
        stream.Write(PropertyId);
        stream.Write(TempSimulationEnable);
        stream.Write(LedFlashEnable);
        stream.Write((byte)0); // IsValid
        stream.Write((byte)0); // Loading
        stream.Write(NTCR25);
        stream.Write(NTCBConst);
        stream.Write(TempSimulationValue);
        stream.Write(BatteryCapacity);
        
        return stream.ToArray();
    }
}

/*
 * Reads and writes the RfMiniLoggerIxdalinBT properties block with property id 1 over the RF
 * property commands. The block covers pressure and temperature simulation, LED flashing and
 * battery capacity. This layout has no padding: both simulation switches come first, then both
 * float values, then LedFlashEnable. SerializeWriteParameter writes the header and these fields in
 * read order and stops at BatteryCapacity, so the firmware, PCB and RPC values are read-only.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT, 1)]
public class PropertiesData_RfMiniLoggerIxdalinBT : PropertiesData, IPropertiesData_PressSimulation, IPropertiesData_TempSimulation, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }

    public ushort PropertyId { get; set; }

    public bool PressureSimulationEnable { get; set; }

    public bool TempSimulationEnable { get; set; }

    public float PressureSimulationValue { get; set; }

    public float TempSimulationValue { get; set; }

    public bool LedFlashEnable { get; set; }

    public ushort BatteryCapacity { get; set; }

    public ushort FirmwareVersion { get; set; }

    public ushort PCBNumber { get; set; }

    public ushort PCBVersion { get; set; }

    public byte RPCId { get; set; }

    public DateTime RPCDate { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream memoryStream = new MemoryStream(data);
        FirmwareId = (FirmwareID)StreamExtensions.ReadUShort(memoryStream);
        PropertyId = StreamExtensions.ReadUShort(memoryStream);
        // The two enable flags come before both float values. Reordering these four reads would
        // assign each value to the wrong property without any error.
        PressureSimulationEnable = StreamExtensions.ReadBool(memoryStream);
        TempSimulationEnable = StreamExtensions.ReadBool(memoryStream);
        PressureSimulationValue = StreamExtensions.ReadFloat(memoryStream);
        TempSimulationValue = StreamExtensions.ReadFloat(memoryStream);
        // Here LedFlashEnable sits after the floats, unlike the Di and Light layouts where it is
        // the second flag.
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
        // These trailing values are present only in the read answer and are not part of the write
        // payload.
        FirmwareVersion = StreamExtensions.ReadUShort(memoryStream);
        PCBNumber = StreamExtensions.ReadUShort(memoryStream);
        PCBVersion = StreamExtensions.ReadUShort(memoryStream);
        RPCId = StreamExtensions.ReadBYTE(memoryStream);
        RPCDate = StreamExtensions.ReadDateTime(memoryStream);
    }

    /// <summary>
    /// Writes the same sequence as the read up to BatteryCapacity, with no placeholders because
    /// every slot maps to a property.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        StreamExtensions.Write(memoryStream, (ushort)FirmwareId);
        StreamExtensions.Write(memoryStream, PropertyId);
        StreamExtensions.Write(memoryStream, PressureSimulationEnable);
        StreamExtensions.Write(memoryStream, TempSimulationEnable);
        StreamExtensions.Write(memoryStream, PressureSimulationValue);
        StreamExtensions.Write(memoryStream, TempSimulationValue);
        StreamExtensions.Write(memoryStream, LedFlashEnable);
        StreamExtensions.Write(memoryStream, BatteryCapacity);
        return memoryStream.ToArray();
    }
}

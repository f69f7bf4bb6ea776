/*
 * Handles the RfMiniLoggerDi properties block with property id 2 over the RF property commands.
 * Its read layout matches the property id 1 class, except that FirmwareVersion follows
 * BatteryCapacity directly with no two skipped bytes between them. Its write payload has the same
 * shape as the property id 1 class and also stops at BatteryCapacity. Skipped slots are discarded
 * on input and filled with false, zero bytes and 0f on output, so both directions keep the same
 * offsets.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerDi, 2)]
public class PropertiesData2_V2_RfMiniLoggerDi : PropertiesData, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }

    public ushort PropertyId { get; set; }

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
        // Read only to move past it; the writer puts false in this slot.
        StreamExtensions.ReadBool(memoryStream);
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        // Three floats the class does not expose. Reading them keeps BatteryCapacity at its
        // offset.
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
        // In this layout the firmware, PCB and RPC fields come straight after BatteryCapacity, and
        // they are never written back.
        FirmwareVersion = StreamExtensions.ReadUShort(memoryStream);
        PCBNumber = StreamExtensions.ReadUShort(memoryStream);
        PCBVersion = StreamExtensions.ReadUShort(memoryStream);
        RPCId = StreamExtensions.ReadBYTE(memoryStream);
        RPCDate = StreamExtensions.ReadDateTime(memoryStream);
    }

    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        StreamExtensions.Write(memoryStream, (ushort)FirmwareId);
        StreamExtensions.Write(memoryStream, PropertyId);
        // Placeholder values stand in for the skipped fields, so LedFlashEnable and
        // BatteryCapacity land where the reader expects them.
        StreamExtensions.Write(memoryStream, false);
        StreamExtensions.Write(memoryStream, LedFlashEnable);
        memoryStream.WriteByte(0);
        memoryStream.WriteByte(0);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, BatteryCapacity);
        return memoryStream.ToArray();
    }
}

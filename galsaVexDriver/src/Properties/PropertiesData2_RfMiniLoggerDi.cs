/*
 * Maps the properties block of an RfMiniLoggerDi with property id 1 to typed properties and back,
 * for the RF ReadProperties and WriteProperties commands. DeserializeReadAnswer walks the answer
 * bytes in one fixed order, keeping some values and reading past others. SerializeWriteParameter
 * emits the same leading layout and puts neutral values in the skipped slots. The write stops
 * after BatteryCapacity, so the firmware, PCB and RPC values that follow it in the answer are only
 * read and are never sent.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerDi, 1)]
public class PropertiesData2_RfMiniLoggerDi : PropertiesData, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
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
        // Both methods must keep the same field order, because each read advances the stream and
        // adding or dropping one read shifts every value after it. The cast accepts any ushort,
        // including values that FirmwareID does not define.
        FirmwareId = (FirmwareID)StreamExtensions.ReadUShort(memoryStream);
        PropertyId = StreamExtensions.ReadUShort(memoryStream);
        // This bool and the three floats below are read only to move the stream forward. The write
        // side fills the same slots with false and 0f.
        StreamExtensions.ReadBool(memoryStream);
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
        // The two bytes after BatteryCapacity are skipped here. The V2 class for property id 2
        // reads FirmwareVersion directly after BatteryCapacity, and that is the only layout
        // difference between the two classes.
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        FirmwareVersion = StreamExtensions.ReadUShort(memoryStream);
        PCBNumber = StreamExtensions.ReadUShort(memoryStream);
        PCBVersion = StreamExtensions.ReadUShort(memoryStream);
        RPCId = StreamExtensions.ReadBYTE(memoryStream);
        RPCDate = StreamExtensions.ReadDateTime(memoryStream);
    }

    /// <summary>
    /// Builds the write payload in the order DeserializeReadAnswer reads it, ending at
    /// BatteryCapacity. Apart from the header, LedFlashEnable and BatteryCapacity are the only
    /// values a caller can change here.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        StreamExtensions.Write(memoryStream, (ushort)FirmwareId);
        StreamExtensions.Write(memoryStream, PropertyId);
        StreamExtensions.Write(memoryStream, false);
        StreamExtensions.Write(memoryStream, LedFlashEnable);
        // Raw zero bytes fill the two padding slots that the reader skips with ReadBYTE.
        memoryStream.WriteByte(0);
        memoryStream.WriteByte(0);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, 0f);
        StreamExtensions.Write(memoryStream, BatteryCapacity);
        return memoryStream.ToArray();
    }
}

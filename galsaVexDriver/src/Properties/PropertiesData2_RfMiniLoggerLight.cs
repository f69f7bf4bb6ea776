/*
 * Converts the RfMiniLoggerLight properties block, sent over the RF read and write property
 * commands, between bytes and properties. Unlike the Di classes, it is identified by firmware id
 * alone, with no property id in its attribute. DeserializeReadAnswer reads the firmware and
 * property id header, the light simulation switch and value, the LED flag and the battery
 * capacity, then the read-only firmware, PCB and RPC details. SerializeWriteParameter writes back
 * only the part up to BatteryCapacity, in the same order.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[RfReadCommand(RfCommand.ReadProperties)]
[RfWriteCommand(RfCommand.WriteProperties)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
public class PropertiesData2_RfMiniLoggerLight : PropertiesData, IPropertiesData_LightSimulation, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public FirmwareID FirmwareId { get; set; }

    public ushort PropertyId { get; set; }

    public bool LightSimulationEnable { get; set; }

    public bool LedFlashEnable { get; set; }

    public float LightSimulationValue { get; set; }

    public ushort BatteryCapacity { get; set; }

    public ushort FirmwareVersion { get; set; }

    public ushort PCBNumber { get; set; }

    public ushort PCBVersion { get; set; }

    public byte RPCId { get; set; }

    public DateTime RPCDate { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream memoryStream = new MemoryStream(data);
        // The order of these reads is the wire layout, since each call consumes its bytes and
        // moves the stream on. Up to BatteryCapacity the reads must match SerializeWriteParameter
        // one for one.
        FirmwareId = (FirmwareID)StreamExtensions.ReadUShort(memoryStream);
        PropertyId = StreamExtensions.ReadUShort(memoryStream);
        LightSimulationEnable = StreamExtensions.ReadBool(memoryStream);
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        // The two bytes between the flags and LightSimulationValue are read and dropped, and the
        // writer emits zeros for them.
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        LightSimulationValue = StreamExtensions.ReadFloat(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
        // From here on the values exist only in the read answer. SerializeWriteParameter does not
        // send them, so setting them on this object has no effect on a write.
        FirmwareVersion = StreamExtensions.ReadUShort(memoryStream);
        PCBNumber = StreamExtensions.ReadUShort(memoryStream);
        PCBVersion = StreamExtensions.ReadUShort(memoryStream);
        RPCId = StreamExtensions.ReadBYTE(memoryStream);
        RPCDate = StreamExtensions.ReadDateTime(memoryStream);
    }

    /// <summary>
    /// FirmwareId and PropertyId are echoed from whatever was last read or set, so a read before a
    /// write fills them from the device.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        StreamExtensions.Write(memoryStream, (ushort)FirmwareId);
        StreamExtensions.Write(memoryStream, PropertyId);
        StreamExtensions.Write(memoryStream, LightSimulationEnable);
        StreamExtensions.Write(memoryStream, LedFlashEnable);
        memoryStream.WriteByte(0);
        memoryStream.WriteByte(0);
        StreamExtensions.Write(memoryStream, LightSimulationValue);
        StreamExtensions.Write(memoryStream, BatteryCapacity);
        return memoryStream.ToArray();
    }
}

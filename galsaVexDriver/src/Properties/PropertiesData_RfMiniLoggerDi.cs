/*
 * Parses and builds the RfMiniLoggerDi property id 1 block carried by the Modbus ReadProperties
 * and WriteProperties commands. The payload has no firmware or property id header and no trailing
 * firmware or PCB data: it starts at the unnamed bool and ends with BatteryCapacity. Only
 * LedFlashEnable and BatteryCapacity are kept. The writer fills the other slots with false, zero
 * bytes and 0f, in the same order the reader skips them.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerDi, 1)]
public class PropertiesData_RfMiniLoggerDi : PropertiesData, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public bool LedFlashEnable { get; set; }

    public ushort BatteryCapacity { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream memoryStream = new MemoryStream(data);
        // Discarded; this is the slot the writer fills with false.
        StreamExtensions.ReadBool(memoryStream);
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        // Three floats read only to reach BatteryCapacity.
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        StreamExtensions.ReadFloat(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
    }

    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        // Mirrors the read order exactly, so a value that is read and then written goes back to
        // the same position.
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

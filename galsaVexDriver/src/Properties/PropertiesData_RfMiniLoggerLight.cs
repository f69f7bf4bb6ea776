/*
 * Converts the RfMiniLoggerLight property id 1 block used with the Modbus property commands. It is
 * the RF light layout without the firmware and property id header and without the trailing
 * firmware, PCB and RPC values. What remains is two flags, two ignored bytes, the light simulation
 * value and the battery capacity. Reading and writing follow the same order, with zeros sent where
 * the reader skips.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLoggerLight, 1)]
public class PropertiesData_RfMiniLoggerLight : PropertiesData, IPropertiesData_LightSimulation, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public bool LightSimulationEnable { get; set; }

    public bool LedFlashEnable { get; set; }

    public float LightSimulationValue { get; set; }

    public ushort BatteryCapacity { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream memoryStream = new MemoryStream(data);
        LightSimulationEnable = StreamExtensions.ReadBool(memoryStream);
        LedFlashEnable = StreamExtensions.ReadBool(memoryStream);
        // Two bytes are skipped to reach the float, and the writer sends zeros here.
        StreamExtensions.ReadBYTE(memoryStream);
        StreamExtensions.ReadBYTE(memoryStream);
        LightSimulationValue = StreamExtensions.ReadFloat(memoryStream);
        BatteryCapacity = StreamExtensions.ReadUShort(memoryStream);
    }

    /// <summary>
    /// Every property of the class is written, so a read followed by a write sends back the same
    /// values, except the two padding bytes, which become zero.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream memoryStream = new MemoryStream();
        StreamExtensions.Write(memoryStream, LightSimulationEnable);
        StreamExtensions.Write(memoryStream, LedFlashEnable);
        memoryStream.WriteByte(0);
        memoryStream.WriteByte(0);
        StreamExtensions.Write(memoryStream, LightSimulationValue);
        StreamExtensions.Write(memoryStream, BatteryCapacity);
        return memoryStream.ToArray();
    }
}

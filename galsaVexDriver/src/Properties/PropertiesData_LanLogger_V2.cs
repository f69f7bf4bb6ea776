/*
 * Converts the properties block of a LanLogger device identified with property id 2 between a read
 * answer and typed settings. The byte layout repeats PropertiesData_LanLogger field for field and
 * appends one Modbus byte-order value at the end, which is what the extra
 * IPropertiesData_ModbusConfig interface exposes. DeserializeReadAnswer and
 * SerializeWriteParameter must keep this order in step with each other.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.LanLogger, 2)]
public class PropertiesData_LanLogger_V2 : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_WebService, IPropertiesData_Log, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_LEDBlinkMode, IPropertiesData_BatteryCapacity, IPropertiesData_ModbusConfig, IDeserializeReadAnswer, ISerializeWriteParameter
{

    public DeviceStatusFlags Flags { get; set; }

    public TCPFlags TCPFlags { get; set; }
    public IPAddress IPAddress { get; set; }
    public IPAddress Subnet { get; set; }
    public IPAddress Gateway { get; set; }
    public IPAddress PrimaryDNS { get; set; }
    public IPAddress SecondaryDNS { get; set; }

    public ushort LogInterval { get; set; }
    public AuditTrailLevel AuditTrailLevel { get; set; }

    public string WebServiceHost { get; set; }
    public string WebServiceUrl { get; set; }
    public ushort WebServicePort { get; set; }

    public LEDBlinkMode LEDBlinkMode { get; set; }
    public ushort BatteryCapacity { get; set; }

    /// <summary>
    /// Stored as the ModbusFloatOrderType enum and carried as a single byte after BatteryCapacity.
    /// </summary>
    public ModbusFloatOrderType ModbusByteOrder { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            Flags = (DeviceStatusFlags)ms.ReadBYTE();

            TCPFlags = (TCPFlags)ms.ReadBYTE();
            IPAddress = ms.ReadIP();
            Subnet = ms.ReadIP();
            Gateway = ms.ReadIP();
            PrimaryDNS = ms.ReadIP();
            SecondaryDNS = ms.ReadIP();

            LogInterval = ms.ReadUShort();

            AuditTrailLevel = (AuditTrailLevel)ms.ReadBYTE();

            WebServiceHost = ms.ReadString(64);
            WebServiceUrl = ms.ReadString(64);
            WebServicePort = ms.ReadUShort();

            LEDBlinkMode = (LEDBlinkMode)ms.ReadBYTE();
            BatteryCapacity = ms.ReadUShort();

            // As the last read, this is the only field that separates the property id 2 layout
            // from the property id 1 layout handled by PropertiesData_LanLogger.
            ModbusByteOrder = (ModbusFloatOrderType)ms.ReadBYTE();
        }
    }

    public byte[] SerializeWriteParameter()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write((byte)Flags);

            ms.Write((byte)TCPFlags);
            ms.Write(IPAddress);
            ms.Write(Subnet);
            ms.Write(Gateway);
            ms.Write(PrimaryDNS);
            ms.Write(SecondaryDNS);

            ms.Write(LogInterval);

            ms.Write((byte)AuditTrailLevel);

            ms.Write(WebServiceHost, 64);
            ms.Write(WebServiceUrl, 64);
            ms.Write(WebServicePort);

            ms.Write((byte)LEDBlinkMode);
            ms.Write(BatteryCapacity);

            // Appended last, so everything before it in the write payload is in the same order as
            // the property id 1 payload.
            ms.Write((byte)ModbusByteOrder);

            return ms.ToArray();
        }
    }
}

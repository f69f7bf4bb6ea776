/*
 * Converts the properties block of a LanLogger device with property id 1 between a read answer and
 * typed settings for status, Ethernet, logging, audit, web service, LED blink mode and battery
 * capacity. DeserializeReadAnswer and SerializeWriteParameter handle the same fields in the same
 * order, and each field's position depends on every field before it. PropertiesData_LanLogger_V2
 * uses this layout as its prefix and adds one byte at the end, so changes here should be mirrored
 * there.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.LanLogger, 1)]
public class PropertiesData_LanLogger : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_WebService, IPropertiesData_Log, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_LEDBlinkMode, IPropertiesData_BatteryCapacity, IDeserializeReadAnswer, ISerializeWriteParameter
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
    /// <summary>
    /// Read after LEDBlinkMode as the final field; the answer length is not checked, so a longer
    /// answer, such as one in the property id 2 layout, simply leaves its trailing bytes unread.
    /// </summary>
    public ushort BatteryCapacity { get; set; }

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

            // Both strings use a length argument of 64 on read and on write; the port, blink mode
            // and battery capacity all follow them in the byte sequence.
            WebServiceHost = ms.ReadString(64);
            WebServiceUrl = ms.ReadString(64);
            WebServicePort = ms.ReadUShort();

            LEDBlinkMode = (LEDBlinkMode)ms.ReadBYTE();
            BatteryCapacity = ms.ReadUShort();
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

            return ms.ToArray();
        }
    }
}

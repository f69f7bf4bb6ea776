/*
 * Converts the properties block of a LanDo device between a read answer and typed settings for
 * status, Ethernet, logging, audit, web service and a digital LED blink mode. Both methods handle
 * the fields in one shared order, so any added or moved field must be changed in
 * DeserializeReadAnswer and SerializeWriteParameter together. The layout matches LanLogger up to
 * the web-service port, then ends with a single blink-mode byte and has no battery capacity.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.LanDo, 1)]
public class PropertiesData_LanDo : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_WebService, IPropertiesData_Log, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_LEDBlinkMode_Digital, IDeserializeReadAnswer, ISerializeWriteParameter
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

    public LEDBlinkMode_Digital LEDBlinkMode { get; set; }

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

            // The log interval is a ushort placed between the DNS addresses and the audit level;
            // the LanDisplay layout lacks it, which is why the two classes diverge from this point
            // on.
            LogInterval = ms.ReadUShort();

            AuditTrailLevel = (AuditTrailLevel)ms.ReadBYTE();

            WebServiceHost = ms.ReadString(64);
            WebServiceUrl = ms.ReadString(64);
            WebServicePort = ms.ReadUShort();

            // The blink mode uses the LEDBlinkMode_Digital enum rather than LEDBlinkMode as in the
            // LanLogger classes, and is read from one byte.
            LEDBlinkMode = (LEDBlinkMode_Digital)ms.ReadBYTE();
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

            return ms.ToArray();
        }
    }
}

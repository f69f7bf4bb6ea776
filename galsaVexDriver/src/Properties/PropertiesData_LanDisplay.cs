/*
 * Converts the properties block of a LanDisplay device between a byte answer and typed network,
 * web-service, audit and display settings. DeserializeReadAnswer and SerializeWriteParameter walk
 * the same sequence: status flags, TCP flags, five IP addresses, audit level, two strings with
 * length 64, a port and the display contrast. Unlike the LanDo and LanLogger layouts, no log
 * interval sits between the DNS entries and the audit level, so the positions of the later fields
 * differ between these devices.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.LanDisplay, 1)]
public class PropertiesData_LanDisplay : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_WebService, IPropertiesData_FDA, IPropertiesData_Debug, IPropertiesData_Display_Contrast, IDeserializeReadAnswer, ISerializeWriteParameter
{

    public DeviceStatusFlags Flags { get; set; }

    public TCPFlags TCPFlags { get; set; }
    public IPAddress IPAddress { get; set; }
    public IPAddress Subnet { get; set; }
    public IPAddress Gateway { get; set; }
    public IPAddress PrimaryDNS { get; set; }
    public IPAddress SecondaryDNS { get; set; }

    public AuditTrailLevel AuditTrailLevel { get; set; }

    public string WebServiceHost { get; set; }
    public string WebServiceUrl { get; set; }
    public ushort WebServicePort { get; set; }

    public byte DisplayContrast { get; set; }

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

            AuditTrailLevel = (AuditTrailLevel)ms.ReadBYTE();

            // The 64 must stay equal to the length passed in SerializeWriteParameter, since the
            // port and contrast are read after these two strings and depend on where they end.
            WebServiceHost = ms.ReadString(64);
            WebServiceUrl = ms.ReadString(64);
            WebServicePort = ms.ReadUShort();
            
            DisplayContrast = ms.ReadBYTE();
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

            ms.Write((byte)AuditTrailLevel);

            ms.Write(WebServiceHost, 64);
            ms.Write(WebServiceUrl, 64);
            ms.Write(WebServicePort);

            ms.Write(DisplayContrast);

            return ms.ToArray();
        }
    }
}

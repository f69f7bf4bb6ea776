/*
 * Holds the WifiLoggerHCD properties block, which is read and written over Modbus.
 * DeserializeReadAnswer and SerializeWriteParameter walk the same fixed layout in the same order,
 * including the unused placeholder fields, so any change to one must be mirrored in the other. The
 * web service endpoint is stored as scheme, host, URL and port fields, and WebServicePath is a
 * combined URI view of them: reading rebuilds the path from the fields, and setting the path
 * splits it back into them.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Driver.Measurement;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;
using System.Text.Json.Serialization;
using System;
using System.Xml.Serialization;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.WifiLoggerHCD, 1)]
    public class PropertiesData_WifiLoggerHCD : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_Log, IPropertiesData_Debug, IPropertiesData_LEDBlinkMode, IPropertiesData_BatteryCapacity, IPropertiesData_ModbusConfig, IPropertiesData_ModbusPort, IPropertiesData_DisplayDisable, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public TCPFlags TCPFlags { get; set; }
        public IPAddress IPAddress { get; set; }
        public IPAddress Subnet { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress PrimaryDNS { get; set; }
        public IPAddress SecondaryDNS { get; set; }
        public ushort LogInterval { get; set; }
        public WebServiceScheme WebServiceScheme { get; set; }
        public string WebServiceHost { get; set; }
        public string WebServiceUrl { get; set; }
        public ushort WebServicePort { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        public ModbusFloatOrderType ModbusByteOrder { get; set; }
        public ushort ModbusPort { get; set; }
        public OperationMode OperationMode { get; set; }
        public bool DisplayDisable { get; set; }

        /// <summary>
        /// A view of the DHCP bit in TCPFlags; setting it changes only that bit and leaves the
        /// other TCP flags as they were.
        /// </summary>
        public bool Dhcp
        {
            get { return TCPFlags.HasFlag(TCPFlags.DHCP); }
            set
            {
                if (value)
                    TCPFlags |= TCPFlags.DHCP;
                else
                    TCPFlags &= ~TCPFlags.DHCP;
            }
        }

        string _WebServicePath;
        /// <summary>
        /// Excluded from XML serialization because it is derived from the four web service fields,
        /// which carry the actual data.
        /// </summary>
        [XmlIgnore]
        public string WebServicePath
        {
            get
            {
                return _WebServicePath;
            }
            set
            {
                _WebServicePath = value;
                // Setting the path immediately overwrites scheme, host, port and URL, so the next
                // SerializeWriteParameter sends the new endpoint.
                ApplyWebServicePath();
            }
        }

        /// <summary>
        /// Combines the stored scheme, host, port and URL into _WebServicePath. If UriBuilder or
        /// Uri rejects them, the path becomes an empty string, so the read still finishes without
        /// an exception.
        /// </summary>
        void SetWebServicePath()
        {
            string scheme = WebServiceScheme == WebServiceScheme.http ? "http" : "https";
            try
            {
                UriBuilder uri = new UriBuilder(scheme, WebServiceHost, WebServicePort, WebServiceUrl);
                _WebServicePath = uri.Uri.ToString();
            }
            catch (Exception)
            {
                _WebServicePath = string.Empty;
            }
        }

        /// <summary>
        /// The inverse of SetWebServicePath: it parses _WebServicePath and writes its parts into
        /// the component fields. An unparsable path, including an empty or null one, resets them to
        /// http, an empty host, port 80 and an empty URL; any scheme other than http maps to https.
        /// </summary>
        void ApplyWebServicePath()
        {
            try
            {
                Uri uri = new Uri(_WebServicePath);
                WebServiceScheme = uri.Scheme == "http" ? WebServiceScheme.http : WebServiceScheme.https;
                WebServiceHost = uri.Host;
                // Uri supplies the default port of the scheme when none is given, for example 443
                // for https.
                WebServicePort = (ushort)uri.Port;
                // AbsolutePath starts with a slash, which is dropped, so the path /api/data
                // becomes the URL field api/data.
                WebServiceUrl = uri.AbsolutePath.Remove(0, 1);
            }
            catch (Exception)
            {
                WebServiceScheme = WebServiceScheme.http;
                WebServiceHost = string.Empty;
                WebServicePort = 80;
                WebServiceUrl = string.Empty;
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Flags = (DeviceStatusFlags)mem.ReadBYTE();
                TCPFlags = (TCPFlags)mem.ReadBYTE();
                IPAddress = mem.ReadIP();
                Subnet = mem.ReadIP();
                Gateway = mem.ReadIP();
                PrimaryDNS = mem.ReadIP();
                SecondaryDNS = mem.ReadIP();
                LogInterval = mem.ReadUShort();
                // The placeholder bytes and floats are read and discarded to keep later fields at
                // their offsets; the write method emits zeros in the same positions.
                mem.ReadBYTE(); //not used
                mem.ReadBYTE(); //not used
                mem.ReadFloat(); //not used
                mem.ReadFloat(); //not used
                WebServiceScheme = (WebServiceScheme)mem.ReadBYTE();
                WebServiceHost = mem.ReadString(48);
                WebServiceUrl = mem.ReadString(64);
                WebServicePort = mem.ReadUShort();
                LEDBlinkMode = (LEDBlinkMode)mem.ReadBYTE();
                BatteryCapacity = mem.ReadUShort();
                ModbusByteOrder = (ModbusFloatOrderType)mem.ReadBYTE();
                ModbusPort = mem.ReadUShort();
                OperationMode = (OperationMode)mem.ReadBYTE();

                //not used
                mem.ReadBool();
                mem.ReadFloat();
                mem.ReadBool();
                mem.ReadFloat();
                mem.ReadBool();
                mem.ReadFloat();

                DisplayDisable = mem.ReadBool();

                // Runs last, after scheme, host, URL and port have all been read, so
                // WebServicePath reflects the endpoint just read.
                SetWebServicePath();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                // Flags is written back as it was read, so status bits from the device are echoed
                // unchanged in the write.
                mem.Write((byte)Flags);
                mem.Write((byte)TCPFlags);
                mem.Write(IPAddress);
                mem.Write(Subnet);
                mem.Write(Gateway);
                mem.Write(PrimaryDNS);
                mem.Write(SecondaryDNS);
                mem.Write(LogInterval);
                mem.Write((byte)0); //not used
                mem.Write((byte)0); //not used
                mem.Write((float)0); //not used
                mem.Write((float)0); //not used
                mem.Write((byte)WebServiceScheme);
                mem.Write(WebServiceHost, 48);
                mem.Write(WebServiceUrl, 64);
                mem.Write(WebServicePort);
                mem.Write((byte)LEDBlinkMode);
                mem.Write(BatteryCapacity);
                mem.Write((byte)ModbusByteOrder);
                mem.Write(ModbusPort);
                mem.Write((byte)OperationMode);

                //not used
                mem.Write((bool)false);
                mem.Write((float)0);
                mem.Write((bool)false);
                mem.Write((float)0);
                mem.Write((bool)false);
                mem.Write((float)0);

                // DisplayDisable is the final field; anything appended after it must be added to
                // both methods at the same position.
                mem.Write(DisplayDisable);

                return mem.ToArray();
            }
        }
    }
}

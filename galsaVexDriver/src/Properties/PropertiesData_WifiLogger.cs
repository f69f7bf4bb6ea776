/*
 * Holds the network, logging, web-service, Modbus and simulator settings of a WifiLogger-firmware
 * device and converts them to and from the raw Modbus payload. DeserializeReadAnswer reads the
 * fields in a fixed order and then rebuilds the combined web-service address, while
 * SerializeWriteParameter writes the same fields in the same order. The web-service target is kept
 * twice: as scheme, host, URL and port, which go over the wire, and as one WebServicePath string.
 * That string is derived from the parts after a read and, when assigned, splits back into them.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(Enums.FirmwareID.WifiLogger, 1)]
    public class PropertiesData_WifiLogger : PropertiesData,
                                            IPropertiesData_Ethernet,
                                            IPropertiesData_Log,
                                            IPropertiesData_Debug,
                                            IPropertiesData_LEDBlinkMode,
                                            IPropertiesData_BatteryCapacity,
                                            IPropertiesData_ModbusConfig,
                                            IPropertiesData_ModbusPort,
                                            IPropertiesData_DisplayDisable,
                                            IDeserializeReadAnswer,
                                            ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public TCPFlags TCPFlags { get; set; }
        /// <summary>
        /// Dhcp is a view of one bit in TCPFlags: reading tests the DHCP bit, and writing sets or
        /// clears only that bit, leaving the other flags as they are.
        /// </summary>
        public bool Dhcp
        {
            get
            {
                return this.TCPFlags.HasFlag(Enums.TCPFlags.DHCP);
            }
            set
            {
                if (value)
                    this.TCPFlags |= Enums.TCPFlags.DHCP;
                else
                    this.TCPFlags &= ~Enums.TCPFlags.DHCP;
            }
        }
        public IPAddress IPAddress { get; set; }
        public IPAddress Subnet { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress PrimaryDNS { get; set; }
        public IPAddress SecondaryDNS { get; set; }
        public ushort LogInterval { get; set; }
        public WifiNtcType Input1NTCType { get; set; }
        public float Input1NTCR25 { get; set; }
        public float Input1NTCBConst { get; set; }
        public WebServiceScheme WebServiceScheme { get; set; }
        public string WebServiceHost { get; set; }
        public string WebServiceUrl { get; set; }
        public ushort WebServicePort { get; set; }
        /// <summary>
        /// XmlIgnore keeps the combined path out of XML serialization. Assigning it immediately
        /// overwrites scheme, host, port and URL through ApplyWebServicePath.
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
                this.ApplyWebServicePath();
            }
        }
        private string _WebServicePath;
        public LEDBlinkMode LEDBlinkMode { get; set; }
        public ushort BatteryCapacity { get; set; }
        public ModbusFloatOrderType ModbusByteOrder { get; set; }
        public ushort ModbusPort { get; set; }
        public OperationMode OperationMode { get; set; }
        public bool Simulator1Enable { get; set; }
        public float Simulator1Value { get; set; }
        public bool Simulator2Enable { get; set; }
        public float Simulator2Value { get; set; }
        public bool Simulator3Enable { get; set; }
        public float Simulator3Value { get; set; }
        public bool DisplayDisable { get; set; }

        /// <summary>
        /// Builds the combined path from the four parts, mapping any scheme other than http to
        /// https. It stores the result in the backing field rather than the property, so
        /// ApplyWebServicePath is not run again. If UriBuilder throws, the path becomes empty.
        /// </summary>
        private void SetWebServicePath()
        {
            string scheme = this.WebServiceScheme == WebServiceScheme.http ? "http" : "https";
            try
            {
                UriBuilder builder = new UriBuilder(scheme, this.WebServiceHost, this.WebServicePort,  this.WebServiceUrl);
                _WebServicePath = builder.Uri.ToString();
            }
            catch (Exception)
            {
                _WebServicePath = string.Empty;
            }
        }

        /// <summary>
        /// Splits the assigned path into its parts: a path with scheme https, port 8443 and path
        /// /a/b gives WebServicePort 8443 and WebServiceUrl a/b. Any scheme text other than http
        /// becomes https. If Uri parsing throws, for instance on a null, empty or relative path,
        /// the parts fall back to http, an empty host, port 80 and an empty URL.
        /// </summary>
        private void ApplyWebServicePath()
        {
            try
            {
                Uri uri = new Uri(_WebServicePath);
                this.WebServiceScheme = uri.Scheme == "http" ? WebServiceScheme.http : WebServiceScheme.https;
                this.WebServiceHost = uri.Host;
                this.WebServicePort = (ushort)uri.Port;
                this.WebServiceUrl = uri.AbsolutePath.Remove(0, 1); // remove leading /
            }
            catch (Exception)
            {
                this.WebServiceScheme = WebServiceScheme.http;
                this.WebServiceHost = string.Empty;
                this.WebServicePort = 80;
                this.WebServiceUrl = string.Empty;
            }
        }

        #region IDeserializeReadAnswer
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
                // This byte is read and discarded; it holds the slot that SerializeWriteParameter
                // fills with a zero, keeping the NTC fields and everything after them at their
                // offsets.
                ms.ReadBYTE();
                Input1NTCType = (WifiNtcType)ms.ReadBYTE();
                Input1NTCR25 = ms.ReadFloat();
                Input1NTCBConst = ms.ReadFloat();
                WebServiceScheme = (WebServiceScheme)ms.ReadBYTE();
                // Host and URL use widths 48 and 64 here and in the write, so WebServicePort lands
                // at the same offset on both sides.
                WebServiceHost = ms.ReadString(48);
                WebServiceUrl = ms.ReadString(64);
                WebServicePort = ms.ReadUShort();
                LEDBlinkMode = (LEDBlinkMode)ms.ReadBYTE();
                BatteryCapacity = ms.ReadUShort();
                ModbusByteOrder = (ModbusFloatOrderType)ms.ReadBYTE();
                ModbusPort = ms.ReadUShort();
                OperationMode = (OperationMode)ms.ReadBYTE();
                Simulator1Enable = ms.ReadBool();
                Simulator1Value = ms.ReadFloat();
                Simulator2Enable = ms.ReadBool();
                Simulator2Value = ms.ReadFloat();
                Simulator3Enable = ms.ReadBool();
                Simulator3Value = ms.ReadFloat();
                DisplayDisable = ms.ReadBool();

                // This runs only after every field is read, because the combined path needs
                // scheme, host, port and URL together.
                this.SetWebServicePath();
            }
        }


        #endregion

        #region ISerializeWriteParameter
        /// <summary>
        /// Writes the fields in the read order, including the zero placeholder byte. Only the
        /// separate web-service parts are sent, so a value assigned to WebServicePath reaches the
        /// device only through the parts ApplyWebServicePath set.
        /// </summary>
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
                ms.Write((byte)0);                   // Input1 configuration now in NTC Type. This is only to keep old software versions working
                ms.Write((byte)Input1NTCType);
                ms.Write(Input1NTCR25);
                ms.Write(Input1NTCBConst);
                ms.Write((byte)WebServiceScheme);
                ms.Write(WebServiceHost, 48);
                ms.Write(WebServiceUrl, 64);
                ms.Write(WebServicePort);
                ms.Write((byte)LEDBlinkMode);
                ms.Write(BatteryCapacity);
                ms.Write((byte)ModbusByteOrder);
                ms.Write(ModbusPort);
                ms.Write((byte)OperationMode);
                ms.Write(Simulator1Enable);
                ms.Write(Simulator1Value);
                ms.Write(Simulator2Enable);
                ms.Write(Simulator2Value);
                ms.Write(Simulator3Enable);
                ms.Write(Simulator3Value);
                ms.Write(DisplayDisable);

                return ms.ToArray();
            }
        }
        #endregion


    }
}

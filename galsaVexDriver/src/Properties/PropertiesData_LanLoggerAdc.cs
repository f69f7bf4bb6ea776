/*
 * Holds the configuration of a LAN logger with two analog inputs and converts it to and from the
 * flat byte block exchanged with the device. DeserializeReadAnswer fills every property from a
 * read answer. SerializeWriteParameter writes the same properties back in the same order with the
 * same length arguments, so a block that is read and written back unchanged keeps its layout. The
 * class attributes tie the type to the ReadProperties and WriteProperties commands and to the
 * LanAdc firmware id. Fields carry no tags, so a field's position alone identifies it.
 */
using System;
using System.IO;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    public class PropertiesData_LanLoggerAdc : PropertiesData,
        IPropertiesData_Ethernet,
        IPropertiesData_WebService,
        IPropertiesData_Log,
        IPropertiesData_FDA,
        IPropertiesData_Debug,
        IPropertiesData_LEDBlinkMode,
        IPropertiesData_Adc1,
        IPropertiesData_Adc2,
        IDeserializeReadAnswer,
        ISerializeWriteParameter
    {
        public DeviceStatusFlags Flags { get; set; }
        public TCPFlags TCPFlags { get; set; }
        public IPAddress IPAddress { get; set; }
        public IPAddress Subnet { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress PrimaryDNS { get; set; }
        public IPAddress SecondaryDNS { get; set; }
        public UInt16 LogInterval { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        public string WebServiceHost { get; set; }
        public string WebServiceUrl { get; set; }
        public UInt16 WebServicePort { get; set; }
        public LEDBlinkMode LEDBlinkMode { get; set; }
        /// <summary>
        /// Unlike PropertiesData_LanLoggerD and PropertiesData_LanLoggerPT100, this layout has no
        /// BatteryCapacity field, and ModbusByteOrder follows LEDBlinkMode directly.
        /// </summary>
        public ModbusFloatOrderType ModbusByteOrder { get; set; }
        public AdcInputType Input1Type { get; set; }
        public float Input1ScaleHigh { get; set; }
        public float Input1ScaleLow { get; set; }
        public bool Simulator1Enable { get; set; }
        public float Simulator1Value { get; set; }
        public bool OpenLoopDetection1Enable { get; set; }
        public bool OverloadDetection1Enable { get; set; }
        public bool UnderloadDetection1Enable { get; set; }
        public AdcInputType Input2Type { get; set; }
        public float Input2ScaleHigh { get; set; }
        public float Input2ScaleLow { get; set; }
        public bool Simulator2Enable { get; set; }
        public float Simulator2Value { get; set; }
        public bool OpenLoopDetection2Enable { get; set; }
        public bool OverloadDetection2Enable { get; set; }
        public bool UnderloadDetection2Enable { get; set; }

        /// <summary>
        /// Reads fields from the start of data. The order must match SerializeWriteParameter
        /// exactly, because inserting or moving one line shifts every later field. A null data
        /// throws ArgumentNullException from the MemoryStream constructor.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                // Enum fields travel as single bytes and are cast without a range check, so a byte
                // with no named member still lands in the property as a raw value.
                Flags = (DeviceStatusFlags)mem.ReadBYTE();
                TCPFlags = (TCPFlags)mem.ReadBYTE();
                IPAddress = mem.ReadIP();
                Subnet = mem.ReadIP();
                Gateway = mem.ReadIP();
                PrimaryDNS = mem.ReadIP();
                SecondaryDNS = mem.ReadIP();
                LogInterval = mem.ReadUShort();
                AuditTrailLevel = (AuditTrailLevel)mem.ReadBYTE();
                // Host and URL are read with a length of 64, the same value
                // SerializeWriteParameter passes when writing them. Change both sides together.
                WebServiceHost = mem.ReadString(64);
                WebServiceUrl = mem.ReadString(64);
                WebServicePort = mem.ReadUShort();
                LEDBlinkMode = (LEDBlinkMode)mem.ReadBYTE();
                ModbusByteOrder = (ModbusFloatOrderType)mem.ReadBYTE();
                // Input 1 settings form one contiguous group: type, scale high, scale low,
                // simulator enable and value, then three detection flags.
                Input1Type = (AdcInputType)mem.ReadBYTE();
                Input1ScaleHigh = mem.ReadFloat();
                Input1ScaleLow = mem.ReadFloat();
                Simulator1Enable = mem.ReadBool();
                Simulator1Value = mem.ReadFloat();
                OpenLoopDetection1Enable = mem.ReadBool();
                OverloadDetection1Enable = mem.ReadBool();
                UnderloadDetection1Enable = mem.ReadBool();
                // Input 2 repeats the input 1 group field for field, directly after it.
                Input2Type = (AdcInputType)mem.ReadBYTE();
                Input2ScaleHigh = mem.ReadFloat();
                Input2ScaleLow = mem.ReadFloat();
                Simulator2Enable = mem.ReadBool();
                Simulator2Value = mem.ReadFloat();
                OpenLoopDetection2Enable = mem.ReadBool();
                OverloadDetection2Enable = mem.ReadBool();
                UnderloadDetection2Enable = mem.ReadBool();
            }
        }

        /// <summary>
        /// Builds the write block in a growable MemoryStream and returns it through ToArray.
        /// ToArray copies the bytes, so the returned array outlives the stream disposed by the
        /// using block.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                // Enums are cast to byte before writing, matching the ReadBYTE calls on the read
                // side.
                mem.Write((byte)Flags);
                mem.Write((byte)TCPFlags);
                mem.Write(IPAddress);
                mem.Write(Subnet);
                mem.Write(Gateway);
                mem.Write(PrimaryDNS);
                mem.Write(SecondaryDNS);
                mem.Write(LogInterval);
                mem.Write((byte)AuditTrailLevel);
                mem.Write(WebServiceHost, 64);
                mem.Write(WebServiceUrl, 64);
                mem.Write(WebServicePort);
                mem.Write((byte)LEDBlinkMode);
                mem.Write((byte)ModbusByteOrder);
                mem.Write((byte)Input1Type);
                mem.Write(Input1ScaleHigh);
                mem.Write(Input1ScaleLow);
                mem.Write(Simulator1Enable);
                mem.Write(Simulator1Value);
                mem.Write(OpenLoopDetection1Enable);
                mem.Write(OverloadDetection1Enable);
                mem.Write(UnderloadDetection1Enable);
                // Input 2 group starts here, in the same order as input 1 above and as the read
                // side.
                mem.Write((byte)Input2Type);
                mem.Write(Input2ScaleHigh);
                mem.Write(Input2ScaleLow);
                mem.Write(Simulator2Enable);
                mem.Write(Simulator2Value);
                mem.Write(OpenLoopDetection2Enable);
                mem.Write(OverloadDetection2Enable);
                mem.Write(UnderloadDetection2Enable);
                return mem.ToArray();
            }
        }
    }
}

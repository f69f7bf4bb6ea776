/*
 * Holds the settings of a LAN logger with two digital inputs, for firmware LanLoggerDi with
 * property id 1, and converts them to and from the property block. Read and write share one field
 * order. The only field that is not a one-to-one copy is a single byte packing both inputs' reed
 * modes: DeserializeReadAnswer unpacks it into two booleans, and SerializeWriteParameter rebuilds
 * it from them.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.LanLoggerDi, 1)]
    public class PropertiesData_LanLoggerDi : PropertiesData,
        IPropertiesData_Ethernet,
        IPropertiesData_WebService,
        IPropertiesData_Log,
        IPropertiesData_FDA,
        IPropertiesData_Debug,
        IPropertiesData_DI_OutExternalSupply,
        IPropertiesData_BatteryCapacity,
        IPropertiesData_LEDBlinkMode_Digital,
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
        public Boolean Input1ReedMode { get; set; }
        public Boolean Input2ReedMode { get; set; }
        public UInt16 BatteryCapacity { get; set; }
        /// <summary>
        /// Uses LEDBlinkMode_Digital instead of the LEDBlinkMode enum of the other loggers, but
        /// still travels as one byte.
        /// </summary>
        public LEDBlinkMode_Digital LEDBlinkMode { get; set; }

        /// <summary>
        /// Reads from the start of data. The first twelve fields, Flags through WebServicePort, are
        /// in the same order as in the other LAN logger classes here.
        /// </summary>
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
                AuditTrailLevel = (AuditTrailLevel)mem.ReadBYTE();
                WebServiceHost = mem.ReadString(64);
                WebServiceUrl = mem.ReadString(64);
                WebServicePort = mem.ReadUShort();
                // Bit 0 belongs to input 1 and bit 1 to input 2; other bits of this byte are not
                // kept. For example, 0x05 gives Input1ReedMode true and Input2ReedMode false.
                var reedModeFlags = mem.ReadBYTE();
                Input1ReedMode = ((reedModeFlags & (1 << 0)) != 0);
                Input2ReedMode = ((reedModeFlags & (1 << 1)) != 0);
                // BatteryCapacity follows the reed byte and precedes LEDBlinkMode, the same order
                // SerializeWriteParameter uses.
                BatteryCapacity = mem.ReadUShort();
                LEDBlinkMode = (LEDBlinkMode_Digital)mem.ReadBYTE();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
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
                // Rebuilt from zero, so only bits 0 and 1 can be set. A 0x05 read earlier is
                // written back as 0x01.
                byte reedModeFlags = 0;
                if (Input1ReedMode) { reedModeFlags |= (1 << 0); }
                if (Input2ReedMode) { reedModeFlags |= (1 << 1); }
                mem.Write(reedModeFlags);
                mem.Write(BatteryCapacity);
                mem.Write((byte)LEDBlinkMode);
                return mem.ToArray();
            }
        }
    }
}

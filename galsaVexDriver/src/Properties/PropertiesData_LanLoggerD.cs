/*
 * Holds the settings of a LAN logger with display and buzzer options, for firmware LanLoggerD with
 * property id 1, and converts them to and from the property block. DeserializeReadAnswer and
 * SerializeWriteParameter walk the same fields in the same order, so a new field must go into both
 * at the same position. The three BuzzerOn properties are views onto single bits of BuzzerMode and
 * hold no state of their own. Changing one of them changes the byte that SerializeWriteParameter
 * sends.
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
    [FirmwareIdPropertyIdIdentify(FirmwareID.LanLoggerD, 1)]
    public class PropertiesData_LanLoggerD : PropertiesData,
        IPropertiesData_Ethernet,
        IPropertiesData_WebService,
        IPropertiesData_Log,
        IPropertiesData_FDA,
        IPropertiesData_Debug,
        IPropertiesData_LEDBlinkMode,
        IPropertiesData_Display_Contrast,
        IPropertiesData_Buzzer_Mode,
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
        public UInt16 BatteryCapacity { get; set; }
        public ModbusFloatOrderType ModbusByteOrder { get; set; }
        /// <summary>
        /// Kept as a raw byte. Bits 2, 3 and 4 are exposed through the BuzzerOn properties, and all
        /// other bits pass through read and write unchanged.
        /// </summary>
        public byte BuzzerMode { get; set; }
        public byte DisplayContrast { get; set; }

        public bool BuzzerOnWarning //BuzzerMode.Bit2
        {
            get
            {
                // Any nonzero result means the bit is set. With BuzzerMode 0x1C (bits 2 to 4 set),
                // all three getters return true.
                return (BuzzerMode & (1 << 2)) > 0;
            }
            set
            {
                if (value)
                    BuzzerMode |= (byte)(1 << 2);
                else
                    BuzzerMode &= unchecked((byte)~(1 << 2));
            }
        }

        public bool BuzzerOnAlarm //BuzzerMode.Bit3
        {
            get
            {
                return (BuzzerMode & (1 << 3)) > 0;
            }
            set
            {
                if (value)
                    BuzzerMode |= (byte)(1 << 3);
                else
                    BuzzerMode &= unchecked((byte)~(1 << 3));
            }
        }

        public bool BuzzerOnError //BuzzerMode.Bit4
        {
            get
            {
                return (BuzzerMode & (1 << 4)) > 0;
            }
            set
            {
                if (value)
                    BuzzerMode |= (byte)(1 << 4);
                else
                    BuzzerMode &= unchecked((byte)~(1 << 4));
            }
        }

        /// <summary>
        /// Fills the properties from the start of data. Assigning BuzzerMode here also updates all
        /// three BuzzerOn views at once.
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

                LEDBlinkMode = (LEDBlinkMode)mem.ReadBYTE();
                // BatteryCapacity sits between LEDBlinkMode and ModbusByteOrder, and
                // SerializeWriteParameter writes it in the same spot.
                BatteryCapacity = mem.ReadUShort();
                ModbusByteOrder = (ModbusFloatOrderType)mem.ReadBYTE();
                BuzzerMode = mem.ReadBYTE();
                DisplayContrast = mem.ReadBYTE();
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
                mem.Write((byte)LEDBlinkMode);
                mem.Write(BatteryCapacity);
                mem.Write((byte)ModbusByteOrder);
                // BuzzerMode is written whole, so any bits set through BuzzerOnWarning,
                // BuzzerOnAlarm or BuzzerOnError are included.
                mem.Write(BuzzerMode);
                mem.Write(DisplayContrast);
                return mem.ToArray();
            }
        }
    }
}

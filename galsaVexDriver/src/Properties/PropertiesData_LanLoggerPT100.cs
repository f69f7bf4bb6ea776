/*
 * Holds the settings of a LAN logger with two RTD inputs, for firmware LanLoggerPT100 with
 * property id 1, and converts them to and from the property block. After the shared network, log
 * and web service fields, it carries LED mode, battery capacity and Modbus byte order. The RTD
 * settings follow, grouped by kind rather than by channel. DeserializeReadAnswer and
 * SerializeWriteParameter must list the fields in identical order.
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
    [FirmwareIdPropertyIdIdentify(FirmwareID.LanLoggerPT100, 1)]
    public class PropertiesData_LanLoggerPT100 : PropertiesData,
        IPropertiesData_Ethernet,
        IPropertiesData_WebService,
        IPropertiesData_Log,
        IPropertiesData_FDA,
        IPropertiesData_Debug,
        IPropertiesData_LEDBlinkMode,
        IPropertiesData_BatteryCapacity,
        IPropertiesData_Rtd1,
        IPropertiesData_Rtd2,
        IPropertiesData_ModbusConfig,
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
        /// The two measure settings are adjacent on the wire and come before any coefficient.
        /// </summary>
        public RTDMeasure Rtd1Measure { get; set; }
        public RTDMeasure Rtd2Measure { get; set; }

        /// <summary>
        /// Six floats, all of RTD 1 (A, B, C) and then all of RTD 2, passed through unchanged in
        /// both directions.
        /// </summary>
        public float Rtd1CoefficientA { get; set; }
        public float Rtd1CoefficientB { get; set; }
        public float Rtd1CoefficientC { get; set; }
        public float Rtd2CoefficientA { get; set; }
        public float Rtd2CoefficientB { get; set; }
        public float Rtd2CoefficientC { get; set; }
        public bool Simulator1Enable { get; set; }
        public bool Simulator2Enable { get; set; }
        public float Simulator1Value { get; set; }
        public float Simulator2Value { get; set; }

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

                // Same LED, battery capacity and byte order sequence as PropertiesData_LanLoggerD.
                LEDBlinkMode = (LEDBlinkMode)mem.ReadBYTE();
                BatteryCapacity = mem.ReadUShort();
                ModbusByteOrder = (ModbusFloatOrderType)mem.ReadBYTE();
                // Channel settings are interleaved by kind, not by channel: measure 1 and 2, then
                // six coefficients, then two enables, then two values. PropertiesData_LanLoggerAdc
                // instead keeps each input's settings together, so the two layouts cannot be
                // mapped onto each other field by field.
                Rtd1Measure = (RTDMeasure)mem.ReadBYTE();
                Rtd2Measure = (RTDMeasure)mem.ReadBYTE();
                Rtd1CoefficientA = mem.ReadFloat();
                Rtd1CoefficientB = mem.ReadFloat();
                Rtd1CoefficientC = mem.ReadFloat();
                Rtd2CoefficientA = mem.ReadFloat();
                Rtd2CoefficientB = mem.ReadFloat();
                Rtd2CoefficientC = mem.ReadFloat();
                // Both enables come before both values, so a change to one channel touches
                // separate spots in each method.
                Simulator1Enable = mem.ReadBool();
                Simulator2Enable = mem.ReadBool();
                Simulator1Value = mem.ReadFloat();
                Simulator2Value = mem.ReadFloat();
            }
        }

        /// <summary>
        /// Writes the same sequence as DeserializeReadAnswer. ToArray copies the bytes, so the
        /// returned array outlives the disposed stream.
        /// </summary>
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
                // RTD settings are written in the same kind-by-kind order they are read. A new RTD
                // field must go in at the same position in both methods.
                mem.Write((byte)Rtd1Measure);
                mem.Write((byte)Rtd2Measure);
                mem.Write(Rtd1CoefficientA);
                mem.Write(Rtd1CoefficientB);
                mem.Write(Rtd1CoefficientC);
                mem.Write(Rtd2CoefficientA);
                mem.Write(Rtd2CoefficientB);
                mem.Write(Rtd2CoefficientC);
                mem.Write(Simulator1Enable);
                mem.Write(Simulator2Enable);
                mem.Write(Simulator1Value);
                mem.Write(Simulator2Value);
                return mem.ToArray();
            }
        }
    }
}

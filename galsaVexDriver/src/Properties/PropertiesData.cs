/*
 * Holds device configuration sets that are read from instruments and written back to them. There
 * is one class per device layout, and all of them derive from an empty PropertiesData base. Each
 * class turns an answer byte array into typed properties by reading a MemoryStream field by field
 * in a fixed order, and most of them also build a write payload in that same order. No offsets are
 * stored, so the sequence of read and write calls is the layout: adding, removing or reordering a
 * field on one side must be matched on the other side. Attributes on the device-specific classes
 * tie each layout to read and write commands and to a firmware identifier, and Category attributes
 * group the properties for property browsers.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Empty abstract base that gives every layout a common type; it carries only the ClassNiceName
    /// attribute with the value "Properties".
    /// </summary>
    [ClassNiceName("Properties")]
    public abstract class PropertiesData
    {
    }

    /// <summary>
    /// HC2A layout made of public settable properties grouped by Category, plus a few raw bytes
    /// kept protected. It only parses a read answer, has no write method, and carries no read or
    /// write command attributes itself.
    /// </summary>
    public class PropertiesDataHC2A_Base : PropertiesData, IPropertiesData_Modbus_RTU, IPropertiesData_UnitSelection, IPropertiesData_Output1, IPropertiesData_Output2, IPropertiesData_OutputSettings, IPropertiesData_Alarm1,
IPropertiesData_Alarm2, IPropertiesData_Alarm3, IPropertiesData_DisplayTransmitter, IPropertiesData_AdditionalModbus,  IPropertiesData_HumiSimulation, IPropertiesData_TempSimulation, IPropertiesData_CalcSimulation, IPropertiesData_HC2AAdditionalSettings, 
IPropertiesData_TransmitterInterfaceInfo, IPropertiesData_TransmitterDisplayAvailability, IPropertiesData_TransmitterRS485InterfaceAvailability, IDeserializeReadAnswer
    {
        /// <summary>
        /// Assigned only at the end of DeserializeReadAnswer and exposed read-only through
        /// DisplayAvailable, so it stays false until an answer has been parsed.
        /// </summary>
        private bool displayAvailable;
        /// <summary>
        /// Same pattern as displayAvailable: set only by the last read in DeserializeReadAnswer and
        /// surfaced read-only through RS485Available.
        /// </summary>
        private bool rs485Available;

        /// <summary>
        /// Settable only by this class and derived classes; it is the first field taken from the
        /// read answer, and outside code sees it through the read-only PropertyId.
        /// </summary>
        protected ushort PropertyIdInternal { get; set; }
        public ushort PropertyId => PropertyIdInternal;

        #region Device Description

        /// <summary>
        /// Null until DeserializeReadAnswer runs, unlike UnitHumi, which starts as an empty string.
        /// </summary>
        [System.ComponentModel.Category("Device")]
        public string DeviceDescription { get; set; }

        [System.ComponentModel.Category("Device")]
        public string FreeText { get; set; }

        #endregion Device Description

        #region Device Configuration

        [System.ComponentModel.Category("Device")]
        public byte DeviceFilter { get; set; }

        [System.ComponentModel.Category("Device")]
        public MeasurementFilter MeasurementFilter { get; set; }

        [System.ComponentModel.Category("Device")]
        public bool HumiLimit { get; set; }

        [System.ComponentModel.Category("Device")]
        public LowPowerMode LowPowerMode { get; set; }

        [System.ComponentModel.Category("Device")]
        public bool CondensationWarning { get; set; }

        [System.ComponentModel.Category("Device")]
        public byte NoOutputChange { get; set; }

        [System.ComponentModel.Category("Device")]
        public byte ProbeAdjustInterval { get; set; }

        /// <summary>
        /// Kept as the raw byte from the answer, with no public accessor; this class does not
        /// decode it into typed settings.
        /// </summary>
        protected byte CalculationByte { get; set; }

        [System.ComponentModel.Category("Device")]
        public float AmbiPressure { get; set; }

        #endregion Device Configuration

        #region Humi Alarm

        [System.ComponentModel.Category("Alarm Humi")]
        public bool Alarm1Enable { get; set; }

        [System.ComponentModel.Category("Alarm Humi")]
        public float Alarm1Hi { get; set; }

        [System.ComponentModel.Category("Alarm Humi")]
        public float Alarm1Low { get; set; }

        [System.ComponentModel.Category("Alarm Humi")]
        public float Alarm1Hysterese { get; set; }

        #endregion Humi Alarm

        #region Temp Alarm

        [System.ComponentModel.Category("Alarm Temp")]
        public bool Alarm2Enable { get; set; }

        [System.ComponentModel.Category("Alarm Temp")]
        public float Alarm2Hi { get; set; }

        [System.ComponentModel.Category("Alarm Temp")]
        public float Alarm2Low { get; set; }

        [System.ComponentModel.Category("Alarm Temp")]
        public float Alarm2Hysterese { get; set; }

        #endregion Temp Alarm

        #region Calc Alarm

        [System.ComponentModel.Category("Alarm Calc")]
        public bool Alarm3Enable { get; set; }

        [System.ComponentModel.Category("Alarm Calc")]
        public float Alarm3Hi { get; set; }

        [System.ComponentModel.Category("Alarm Calc")]
        public float Alarm3Low { get; set; }

        [System.ComponentModel.Category("Alarm Calc")]
        public float Alarm3Hysterese { get; set; }

        #endregion Calc Alarm

        #region Display

        /// <summary>
        /// Browsable(false) hides this value from property browsers, even though it is public and
        /// is read from the answer just like the other display settings.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool DisplayLine3 { get; set; }

        /// <summary>
        /// Declared virtual so derived classes may override it; here it just holds the enum cast
        /// from one answer byte.
        /// </summary>
        [System.ComponentModel.Category("Display")]
        public virtual DisplayBrightness DisplayBrightness { get; set; }

        [System.ComponentModel.Category("Display")]
        public DisplayContrast DisplayContrast { get; set; }

        [System.ComponentModel.Category("Display")]
        public bool DisplayUpsideDown { get; set; }

        [System.ComponentModel.Category("Display")]
        public bool DisplayTrend { get; set; }

        [System.ComponentModel.Category("Display")]
        public DispDecimal DisplayDecimal { get; set; }

        #endregion Display

        #region FixValueHumi

        [System.ComponentModel.Category("FixValueHumi")]
        public bool HumiSimulationEnable { get; set; }

        [System.ComponentModel.Category("FixValueHumi")]
        public float HumiSimulationValue { get; set; }

        #endregion FixValueHumi

        #region FixValueTemp

        [System.ComponentModel.Category("FixValueTemp")]
        public bool TempSimulationEnable { get; set; }

        [System.ComponentModel.Category("FixValueTemp")]
        public float TempSimulationValue { get; set; }

        #endregion FixValueTemp

        #region FixValueCalc

        [System.ComponentModel.Category("FixValueCalc")]
        public bool CalcSimulationEnable { get; set; }

        [System.ComponentModel.Category("FixValueCalc")]
        public float CalcSimulationValue { get; set; }

        #endregion FixValueCalc

        #region Output values in case of error

        [System.ComponentModel.Category("Fixed Values")]
        public ErrorValue ValueOnError { get; set; }

        #endregion Output values in case of error

        #region Output1

        /// <summary>
        /// Raw output selection byte as received; only the range and scaling beside it are turned
        /// into typed properties.
        /// </summary>
        protected byte Output1SelectByte { get; set; }

        [System.ComponentModel.Category("Analog Out 1")]
        public OutputRange Output1Range { get; set; }

        [System.ComponentModel.Category("Analog Out 1")]
        public float Output1ScaleLow { get; set; }

        [System.ComponentModel.Category("Analog Out 1")]
        public float Output1ScaleHi { get; set; }

        #endregion Output1

        #region Output2

        protected byte Output2SelectByte { get; set; }

        [System.ComponentModel.Category("Analog Out 2")]
        public OutputRange Output2Range { get; set; }

        [System.ComponentModel.Category("Analog Out 2")]
        public float Output2ScaleLow { get; set; }

        [System.ComponentModel.Category("Analog Out 2")]
        public float Output2ScaleHi { get; set; }

        #endregion Output2

        #region Output settings

        [System.ComponentModel.Category("Analog Out")]
        public bool LoadCompensationEnable { get; set; }

        [System.ComponentModel.Category("Analog Out")]
        public bool OutputEnable { get; set; }

        #endregion Output settings

        #region Units

        /// <summary>
        /// Starts as an empty string so it is non-null before any answer is parsed.
        /// </summary>
        [System.ComponentModel.Category("Units")]
        public string UnitHumi { get; set; } = string.Empty;

        [System.ComponentModel.Category("Units")]
        public UnitType UnitSelectionHumi { get; set; }

        [System.ComponentModel.Category("Units")]
        public UnitType UnitSelectionTemp { get; set; }

        [System.ComponentModel.Category("Units")]
        public UnitType UnitSelectionCalc { get; set; }

        #endregion Units

        #region Additional Modbus

        [System.ComponentModel.Category("RS485 Settings")]
        public byte Address { get; set; }

        /// <summary>
        /// Raw byte from the answer, stored without being decoded into a typed setting.
        /// </summary>
        protected byte ModbusByteOrderByte { get; set; }

        [System.ComponentModel.Category("RS485 Settings")]
        public ModbusBaudrate ModbusBaudrate { get; set; }

        [System.ComponentModel.Category("RS485 Settings")]
        public ModbusParity ModbusParityBit { get; set; }

        [System.ComponentModel.Category("RS485 Settings")]
        public ModbusStopBit ModbusStopBit { get; set; }

        #endregion Additional Modbus
        #region Additional Transmitter Interface Infos

        /// <summary>
        /// Has no setter, so its value can only come from a parsed device answer.
        /// </summary>
        [System.ComponentModel.Category("Display")]
        public bool DisplayAvailable => displayAvailable;

        [System.ComponentModel.Category("RS485 Settings")]
        public bool RS485Available => rs485Available;

        #endregion Additional Transmitter Interface Infos

        /// <summary>
        /// Parses an HC2A read answer in one forward pass. Each read advances the stream past its
        /// field, so every later assignment is correct only if every earlier read consumed exactly
        /// that field. Enum values are cast from raw bytes without range checks, so an unknown byte
        /// produces an undefined enum value rather than an error.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                // The first field is the layout identifier, read ahead of the text fields.
                PropertyIdInternal = mem.ReadUShort();
                // The width arguments (24 here, 24 for FreeText and 6 for UnitHumi) fix how much
                // of the answer each text field takes; every field after them lines up only if
                // these widths match the device.
                DeviceDescription = mem.ReadString(24);
                FreeText = mem.ReadString(24);
                DeviceFilter = mem.ReadBYTE();
                MeasurementFilter = (MeasurementFilter)mem.ReadBYTE();

                HumiLimit = mem.ReadBool();
                // Stream.ReadByte returns an int, which is why this value is narrowed to byte
                // before the enum cast; the other single-byte fields go through the ReadBYTE
                // helper instead.
                LowPowerMode = (LowPowerMode)(byte)mem.ReadByte();
                CondensationWarning = mem.ReadBool();
                NoOutputChange = mem.ReadBYTE();
                ProbeAdjustInterval = mem.ReadBYTE();

                // Stored raw and not turned into a typed setting here.
                CalculationByte = mem.ReadBYTE();

                AmbiPressure = mem.ReadFloat();
                Alarm1Enable = mem.ReadBool();
                Alarm1Hi = mem.ReadFloat();
                Alarm1Low = mem.ReadFloat();
                Alarm1Hysterese = mem.ReadFloat();

                Alarm2Enable = mem.ReadBool();
                Alarm2Hi = mem.ReadFloat();
                Alarm2Low = mem.ReadFloat();
                Alarm2Hysterese = mem.ReadFloat();

                Alarm3Enable = mem.ReadBool();
                Alarm3Hi = mem.ReadFloat();
                Alarm3Low = mem.ReadFloat();
                Alarm3Hysterese = mem.ReadFloat();

                DisplayLine3 = mem.ReadBool();
                DisplayBrightness = (DisplayBrightness)mem.ReadBYTE();
                DisplayContrast = (DisplayContrast)mem.ReadBYTE();
                DisplayUpsideDown = mem.ReadBool();
                DisplayTrend = mem.ReadBool();
                DisplayDecimal = (DispDecimal)mem.ReadBYTE();

                HumiSimulationEnable = mem.ReadBool();
                HumiSimulationValue = mem.ReadFloat();

                TempSimulationEnable = mem.ReadBool();
                TempSimulationValue = mem.ReadFloat();

                CalcSimulationEnable = mem.ReadBool();
                CalcSimulationValue = mem.ReadFloat();

                ValueOnError = (ErrorValue)mem.ReadBYTE();

                Output1SelectByte = mem.ReadBYTE();
                Output1Range = (OutputRange)mem.ReadBYTE();
                // On the wire the high scale value comes before the low one, the reverse of the
                // property declaration order; swapping these two reads would exchange the limits.
                // The same order applies to Output2.
                Output1ScaleHi = mem.ReadFloat();
                Output1ScaleLow = mem.ReadFloat();

                Output2SelectByte = mem.ReadBYTE();
                Output2Range = (OutputRange)mem.ReadBYTE();
                Output2ScaleHi = mem.ReadFloat();
                Output2ScaleLow = mem.ReadFloat();

                LoadCompensationEnable = mem.ReadBool();
                OutputEnable = mem.ReadBool();

                // Text field of width 6 for the humidity unit, followed by three single-byte unit
                // selections for humidity, temperature and the calculated value.
                UnitHumi = mem.ReadString(6);
                UnitSelectionHumi = (UnitType)mem.ReadBYTE();
                UnitSelectionTemp = (UnitType)mem.ReadBYTE();
                UnitSelectionCalc = (UnitType)mem.ReadBYTE();

                // The address arrives as a 16-bit value and only its low 8 bits are kept, so a
                // read value of 0x0107 becomes 7.
                Address = (byte)mem.ReadUShort();
                ModbusByteOrderByte = mem.ReadBYTE();
                ModbusBaudrate = (ModbusBaudrate)mem.ReadBYTE();
                ModbusParityBit = (ModbusParity)mem.ReadBYTE();
                ModbusStopBit = (ModbusStopBit)mem.ReadBYTE();
                // The two availability flags are the last fields; they feed the read-only
                // DisplayAvailable and RS485Available properties.
                displayAvailable = mem.ReadBool();
                rs485Available = mem.ReadBool();
            }
        }
    }

    /// <summary>
    /// Clip CO2 layout; its attributes name the read and write commands and pair firmware ID
    /// Clip_CO2 with the number 1. It writes its fields in the same order and with the same types
    /// as it reads them.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.Clip_CO2, 1)]
    public class PropertiesData_Clip_CO2 : PropertiesData, IPropertiesData_Modbus_RTU, IPropertiesData_CO2Filter, IPropertiesData_CO2SensorRange, IPropertiesData_CO2Simulation, IPropertiesData_CO2ABC, IPropertiesData_CO2MeasurePeriod, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        #region IPropertiesData_Modbus_RTU Properties

        /// <summary>
        /// A single byte in this layout, whereas the HC2A layout reads the address as a 16-bit
        /// value and truncates it.
        /// </summary>
        public byte Address
        {
            get;
            set;
        }

        #endregion IPropertiesData_Modbus_RTU Properties

        #region IPropertiesData_CO2Filter Properties

        public CO2Filter CO2Filter
        {
            get;
            set;
        }

        #endregion IPropertiesData_CO2Filter Properties

        #region IPropertiesData_CO2Simulation Properties

        public bool CO2SimulationEnable
        {
            get;
            set;
        }

        public float CO2SimulationValue
        {
            get;
            set;
        }

        #endregion IPropertiesData_CO2Simulation Properties

        #region IPropertiesData_CO2ABC Properties

        public bool CO2ABCEnable
        {
            get;
            set;
        }

        public float CO2ERCTargetValue
        {
            get;
            set;
        }

        public byte CO2ABCIntervalDays
        {
            get;
            set;
        }

        #endregion IPropertiesData_CO2ABC Properties

        #region IPropertiesData_CO2MeasurePeriod Properties

        public byte CO2MeasurePeriod
        {
            get;
            set;
        }

        #endregion IPropertiesData_CO2MeasurePeriod Properties

        #region IPropertiesData_CO2SensorRange Properties

        public CO2SensorRange CO2Range
        {
            get;
            set;
        }

        #endregion IPropertiesData_CO2SensorRange Properties

        #region IDeserializeReadAnswer Methods

        /// <summary>
        /// Reads nine fields in order: address, filter, simulation enable and value, ABC enable,
        /// ERC target value, interval days, measure period and sensor range. The three enum bytes
        /// are cast without checks.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Address=mem.ReadBYTE();
                CO2Filter = (CO2Filter)mem.ReadBYTE();

                CO2SimulationEnable = mem.ReadBool();
                CO2SimulationValue = mem.ReadFloat();

                CO2ABCEnable = mem.ReadBool();
                CO2ERCTargetValue = mem.ReadFloat();
                CO2ABCIntervalDays = mem.ReadBYTE();
                CO2MeasurePeriod = mem.ReadBYTE();
                CO2Range = (CO2SensorRange)mem.ReadBYTE();
            }
        }

        #endregion IDeserializeReadAnswer Methods

        #region ISerializeWriteParameter Methods

        /// <summary>
        /// Builds the write payload in exactly the order DeserializeReadAnswer reads it, narrowing
        /// each enum to byte to match the single byte read for it. ToArray copies the written
        /// contents into a new array before the using block disposes the stream.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                mem.Write(Address);
                mem.Write((byte)CO2Filter);
                mem.Write(CO2SimulationEnable);
                mem.Write(CO2SimulationValue);
                mem.Write(CO2ABCEnable);
                mem.Write(CO2ERCTargetValue);
                mem.Write(CO2ABCIntervalDays);
                mem.Write(CO2MeasurePeriod);
                mem.Write((byte)CO2Range);
                return mem.ToArray();
            }
        }

        #endregion ISerializeWriteParameter Methods
    }

    /// <summary>
    /// Version 1 of the differential pressure layout: address, filter, and simulation enable and
    /// value. The V2 class below shares its firmware ID with the number 2 and appends one field.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.Clip_DiffPress, 1)]
    public class PropertiesData_Clip_DiffPress : PropertiesData, IPropertiesData_Modbus_RTU, IPropertiesData_DiffPressFilter, IPropertiesData_DiffPressSimulation, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        #region IPropertiesData_Modbus_RTU Properties

        public byte Address
        {
            get;
            set;
        }

        #endregion IPropertiesData_Modbus_RTU Properties

        #region IPropertiesData_DiffPressFilter Properties

        public DiffPressFilter DiffPressFilter
        {
            get;
            set;
        }

        #endregion IPropertiesData_DiffPressFilter Properties

        #region IPropertiesData_DiffPressSimulation Properties

        public bool DiffPressSimulationEnable
        {
            get;
            set;
        }

        public float DiffPressSimulationValue
        {
            get;
            set;
        }

        #endregion IPropertiesData_DiffPressSimulation Properties

        #region IDeserializeReadAnswer Methods

        /// <summary>
        /// Four fields, read in the same order SerializeWriteParameter writes them; the filter byte
        /// is cast to its enum without checks.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Address = mem.ReadBYTE();
                DiffPressFilter = (DiffPressFilter)mem.ReadBYTE();

                DiffPressSimulationEnable = mem.ReadBool();
                DiffPressSimulationValue = mem.ReadFloat();
            }
        }

        #endregion IDeserializeReadAnswer Methods

        #region ISerializeWriteParameter Methods

        /// <summary>
        /// Mirrors the read order exactly, with the filter enum narrowed to one byte so the payload
        /// has the same shape the read answer has.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                mem.Write(Address);
                mem.Write((byte)DiffPressFilter);
                mem.Write(DiffPressSimulationEnable);
                mem.Write(DiffPressSimulationValue);
                return mem.ToArray();
            }
        }

        #endregion ISerializeWriteParameter Methods
    }

    /// <summary>
    /// Same leading fields as the version-1 class, plus DiffPressRangeLimiterEnable at the end of
    /// both the read and the write; its attribute carries the number 2 instead of 1.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.Clip_DiffPress, 2)]
    public class PropertiesData_Clip_DiffPress_V2 : PropertiesData, IPropertiesData_Modbus_RTU, IPropertiesData_DiffPressFilter, IPropertiesData_DiffPressSimulation, IPropertiesData_DiffPressRangeLimiter, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        #region IPropertiesData_Modbus_RTU Properties

        public byte Address
        {
            get;
            set;
        }

        #endregion IPropertiesData_Modbus_RTU Properties

        #region IPropertiesData_DiffPressFilter Properties

        public DiffPressFilter DiffPressFilter
        {
            get;
            set;
        }

        #endregion IPropertiesData_DiffPressFilter Properties

        #region IPropertiesData_DiffPressSimulation Properties

        public bool DiffPressSimulationEnable
        {
            get;
            set;
        }

        public float DiffPressSimulationValue
        {
            get;
            set;
        }

        #endregion IPropertiesData_DiffPressSimulation Properties

        #region IPropertiesData_DiffPressRangeLimiter Properties

        /// <summary>
        /// The only field beyond the version-1 layout; it is read and written last.
        /// </summary>
        public bool DiffPressRangeLimiterEnable
        {
            get;
            set;
        }

        #endregion IPropertiesData_DiffPressRangeLimiter Properties

        #region IDeserializeReadAnswer Methods

        /// <summary>
        /// The first four reads are identical to version 1, and the range limiter flag follows as
        /// the fifth field.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Address = mem.ReadBYTE();
                DiffPressFilter = (DiffPressFilter)mem.ReadBYTE();

                DiffPressSimulationEnable = mem.ReadBool();
                DiffPressSimulationValue = mem.ReadFloat();

                DiffPressRangeLimiterEnable = mem.ReadBool();
            }
        }

        #endregion IDeserializeReadAnswer Methods
        #region ISerializeWriteParameter Methods

        /// <summary>
        /// Writes the five fields in read order; keeping the new flag last leaves the version-1
        /// part of the payload unchanged.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                mem.Write(Address);
                mem.Write((byte)DiffPressFilter);
                mem.Write(DiffPressSimulationEnable);
                mem.Write(DiffPressSimulationValue);
                mem.Write(DiffPressRangeLimiterEnable);
                return mem.ToArray();
            }
        }

        #endregion ISerializeWriteParameter Methods
    }

    /// <summary>
    /// LAN gateway layout holding network and web-service settings; its attributes pair it with
    /// firmware ID LanGateway and the number 1.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.LanGateway, 1)]
    public class PropertiesData_GateWay : PropertiesData, IPropertiesData_Ethernet, IPropertiesData_WebService, IPropertiesData_FDA, IPropertiesData_Debug, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        /// <summary>
        /// Both flag sets are read from one byte each and cast back to byte on write, so only the
        /// low 8 bits of either value are sent.
        /// </summary>
        public DeviceStatusFlags Flags { get; set; }
        public TCPFlags TCPFlags { get; set; }
        /// <summary>
        /// The address fields go through ReadIP on read and a Write overload for Model.IPAddress on
        /// write, in the order address, subnet, gateway, primary DNS, secondary DNS.
        /// </summary>
        public Model.IPAddress IPAddress { get; set; }
        public Model.IPAddress Subnet { get; set; }
        public Model.IPAddress Gateway { get; set; }
        public Model.IPAddress PrimaryDNS { get; set; }
        public Model.IPAddress SecondaryDNS { get; set; }
        public AuditTrailLevel AuditTrailLevel { get; set; }
        /// <summary>
        /// Host and URL both use width 64 on read and on write, so the port that follows sits at
        /// the same position in both directions.
        /// </summary>
        public string WebServiceHost { get; set; }
        public string WebServiceUrl { get; set; }
        public ushort WebServicePort { get; set; }

        /// <summary>
        /// Reads in order: two flag bytes, five addresses, audit trail level, host, URL and port.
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
                AuditTrailLevel = (AuditTrailLevel)mem.ReadBYTE();

                WebServiceHost = mem.ReadString(64);
                WebServiceUrl = mem.ReadString(64);
                WebServicePort = mem.ReadUShort();
            }
        }

        /// <summary>
        /// Mirrors the read order; the string writes pass the same width 64 as the reads, so the
        /// payload lines up with what DeserializeReadAnswer expects.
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
                mem.Write((byte)AuditTrailLevel);

                mem.Write(WebServiceHost, 64);
                mem.Write(WebServiceUrl, 64);
                mem.Write(WebServicePort);
                return mem.ToArray();
            }
        }
    }
}

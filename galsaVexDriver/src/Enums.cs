/*
 * Declares the numeric codes the driver exchanges with devices: command and sub-command bytes for
 * Modbus, radio and web requests, status and error codes, property settings, and device and
 * firmware identifiers. Each enum fixes its values either explicitly or through C#'s implicit
 * numbering, which counts on by one from the previous member. Many enums set byte or ushort as the
 * underlying type, so a value converts to and from a protocol field with a single cast. Types
 * marked [Flags] (from System) are bit masks that combine with | and are tested with &. The others
 * are plain codes, where an unlisted number still casts without error and simply has no name.
 * Several enums give the same number different names, so a raw value means something only together
 * with its enum type.
 */
using System;

namespace galsaVex {
	namespace Enums
    {
        /// <summary>
        /// ADC settings of the analog front end, sent as the device's own byte codes.
        /// </summary>
        public enum AdcGain : byte
        {
        }

        /// <summary>
        /// Int-based codes 0x00 to 0x04. RfMiniAdcSubType numbers the same current ranges 0 and 1,
        /// while C420mA is 0x04 here, so values move between the two types by name, not by cast.
        /// </summary>
        public enum AdcInputType
        {
            V001V = 0x00,
            V005V = 0x01,
            V010V = 0x02,
            C020mA = 0x03,
            C420mA = 0x04
        }

        public enum AdcOsr : byte
        {
        }

        public enum AdcPowerMode : byte
        {
        }

        /// <summary>
        /// Each member is one distinct bit of a byte, from 0x01 to 0x10. Without [Flags], an OR
        /// such as Rv30k | Rv1k = 0x03 is still a valid value, but ToString prints it as the number
        /// 3.
        /// </summary>
        public enum AdjustADCMode : byte
        {
            Rv30k = 0x01,
            Rv1k = 0x02,
            Rv510k = 0x04,
            VoltCounts = 0x08,
            Rv1kUp = 0x10
        }

        /// <summary>
        /// Sequential selectors 0x00 to 0x06 rather than bits: OR-ing two of them gives another
        /// code or an unnamed one, e.g. Low_Bat | NTC_68k = 0x07.
        /// </summary>
        public enum AdjustADCWlanMode : byte
        {
            Low = 0x00,
            High = 0x01,
            Calc = 0x02,
            Low_Bat = 0x03,
            NTC_68k = 0x04,
            NTC_1M5 = 0x05,
            NTC_3k = 0x06
        }

        /// <summary>
        /// 0x55 and 0xAA differ in all eight bits. OutputCalibrationOperation gives the two
        /// patterns the reverse names (0x55 Write, 0xAA ClearAll), so a byte has to be read against
        /// its own enum.
        /// </summary>
        public enum AdjustClear : byte
        {
            ClearAdjst = 0x55,
            DoAdjust = 0xAA,
            ClearAll = 0x77
        }

        /// <summary>
        /// Same codes and names as AdjustClear but without ClearAll, so 0x77 cast to this type is
        /// unnamed and Enum.IsDefined returns false for it.
        /// </summary>
        public enum AdjustClearLoadFactor : byte
        {
            ClearAdjst = 0x55,
            DoAdjust = 0xAA,
        }

        /// <summary>
        /// One-byte result codes: 0x00 to 0x05 count up, then 0x08, 0x10 and 0xFF follow. The type
        /// is not [Flags], so a value is matched by equality against one member at a time.
        /// </summary>
        public enum AdjustFlag : byte
        {
            OK = 0x00,
            UnknownMeasurementType = 0x01,
            AcquireNotPossible = 0x02,
            AdjustNotPossible = 0x03,
            Pending = 0x04,
            NoSensorConnected = 0x05,
            SecondValueError = 0x08,
            ClearAdjustError = 0x10,
            InitError = 0xFF
        }

        /// <summary>
        /// Its codes 0x00 to 0x03 coincide with the first four AdjustFlag codes under other names;
        /// for example, 0x02 is AcquireError here and AcquireNotPossible there.
        /// </summary>
        public enum AdjustStatus : byte
        {
            Success = 0x00,
            UnknownMeasurepoint = 0x01,
            AcquireError = 0x02,
            AdjustError = 0x03
        }

        /// <summary>
        /// Int bit mask with one bit per low or high alarm of up to three values; for example,
        /// ALARM_VALUE1_LOW | ALARM_VALUE3_HIGH = 0x0041. Because ALARM_OFF is zero,
        /// HasFlag(ALARM_OFF) is true for every value, so a no-alarm test compares the whole value
        /// with ALARM_OFF.
        /// </summary>
        [Flags]
        public enum AlarmValue
        {
            ALARM_OFF = 0x0000,
            ALARM_VALUE1_LOW = 0x0001,
            ALARM_VALUE1_HIGH = 0x0002,
            ALARM_VALUE2_LOW = 0x0004,
            ALARM_VALUE2_HIGH = 0x0010,
            ALARM_VALUE3_LOW = 0x0020,
            ALARM_VALUE3_HIGH = 0x0040
        }

        /// <summary>
        /// Levels rise from Off (0) to Trace (5), so numeric comparison orders them: Note (3) is
        /// above Warning (2).
        /// </summary>
        public enum AuditTrailLevel : byte
        {
            Off = 0x00,
            Error = 0x01,
            Warning = 0x02,
            Note = 0x03,
            Debug = 0x04,
            Trace = 0x05
        }

        /// <summary>
        /// The prefixes fall into numeric bands: Error_ below 0x03E8, Warning_ from 0x03E8 (1000),
        /// Info_ from 0x07D0 (2000), Debug_ from 0x0BB8 (3000), and Trace_ at 0x0FA0 (4000).
        /// Integer division by 1000 gives the band; for example, Info_Pair 0x07D6 = 2006 gives 2.
        /// </summary>
        public enum AuditTrailType : ushort
        {
            Error_Error = 0x0000,
            Error_Reset = 0x0001,
            Error_WatchdogTimeout = 0x0002,
            Error_BatteryVoltage = 0x0003,
            Error_NoProbe = 0x0004,
            Error_DHCPConflict = 0x0005,
            Error_DefaultPropertiesLoaded = 0x0006,
            Error_HW_Reset_STM = 0x000B,
            Warning_Warning = 0x03E8,
            Warning_BatteryVoltage = 0x03E9,
            Warning_ChangedProbe = 0x03EA,
            Warning_FactoryProperties = 0x03EB,
            Warning_LogDataDeleted = 0x03EC,
            Warning_SoftwareReset = 0x03ED,
            Warning_EventLogDeleted = 0x03EE,
            Warning_FirmwareUpdate = 0x03EF,
            Warning_TimeSync = 0x03F0,
            Warning_CommError = 0x03f1,
            Warning_ChangePasswordProtection = 0x03f2,
            Info_Info = 0x07D0,
            Info_Sync = 0x07D1,
            Info_Interval = 0x07D2,
            Info_Readout = 0x07D3,
            Info_Properties = 0x07D4,
            Info_ExtSupply = 0x07D5,
            Info_Pair = 0x07D6,
            Info_Unpair = 0x07D7,
            Info_CalibrationMode = 0x07D8,
            Info_FactoryAdjustment = 0x07DF,
            Info_UserAdjustment = 0x07E0,
            Debug_Debug = 0x0BB8,
            Debug_UnableToConnect = 0x0BB9,
            Debug_CannotResolveUrl = 0x0BBA,
            Debug_NetConfigUpdated = 0x0BBA,
            Trace_Trace = 0x0FA0
        }

        /// <summary>
        /// AC3000, HLNT and FG2 are 2 to 4 here, while SAG_SaveDeviceType numbers the same names 10
        /// to 12, so converting between the two types needs a mapping.
        /// </summary>
        public enum AutoConv_SearchType
        {
            RMSRf = 0x00,
            RMSModbus = 0x01,
            AC3000 = 0x02,
            HLNT = 0x03,
            FG2 = 0x04
        }

        /// <summary>
        /// By the names, bit 0x01 is set on the two members without APC and bit 0x02 on the two
        /// unfiltered ones. The type is not [Flags], so each member is used as a whole code.
        /// </summary>
        public enum CO2Filter : byte
        {
            FilteredAndAPC = 0x00,
            Filtered = 0x01,
            UnfilteredAndAPC = 0x02,
            Unfiltered = 0x03
        }

        /// <summary>
        /// The code is an index, not the range limit: Range0to5000 is stored as 0x01.
        /// </summary>
        public enum CO2SensorRange : byte
        {
            Range0to2000 = 0x00,
            Range0to5000 = 0x01,
            Range0to10000 = 0x02
        }

        /// <summary>
        /// LP8 is 0x00, so a default-initialised field of this type reads as LP8.
        /// </summary>
        public enum CO2SensorType : byte
        {
            LP8 = 0x00,
        }

        /// <summary>
        /// Only 0x42 and 0xAA are named. Any other byte cast to this type becomes an unnamed value
        /// rather than throwing.
        /// </summary>
        public enum CountsFloat : byte
        {
            Counts = 0x42,
            Float = 0xAA,
        }

        /// <summary>
        /// Bit mask over all 16 bits of a ushort: DAC1 errors use the even bits and DAC2 errors the
        /// odd bits. Masking with 0x5555 keeps DAC1 and 0xAAAA keeps DAC2; for example, 0x0013
        /// &amp; 0x5555 = 0x0011, which is DAC1_CONTROL | DAC1_GAIN.
        /// </summary>
        [Flags]
        public enum DacError : ushort
        {
            ERROR_DAC_OFF = 0x0000,
            ERROR_DAC1_CONTROL = 0x0001,
            ERROR_DAC2_CONTROL = 0x0002,
            ERROR_DAC1_CONFIG = 0x0004,
            ERROR_DAC2_CONFIG = 0x0008,
            ERROR_DAC1_GAIN = 0x0010,
            ERROR_DAC2_GAIN = 0x0020,
            ERROR_DAC1_OFFSET = 0x0040,
            ERROR_DAC2_OFFSET = 0x0080,
            ERROR_DAC1_DATA = 0x0100,
            ERROR_DAC2_DATA = 0x0200,
            ERROR_DAC1_STATUS = 0x0400,
            ERROR_DAC2_STATUS = 0x0800,
            ERROR_DAC1_SPI = 0x1000,
            ERROR_DAC2_SPI = 0x2000,
            ERROR_DAC1_NO_CHANGE = 0x4000,
            ERROR_DAC2_NO_CHANGE = 0x8000
        }

        /// <summary>
        /// Zero-based index: DAC_1 is 0 and DAC_2 is 1, one less than the number in the name.
        /// </summary>
        public enum DacNumber
        {
            DAC_1 = 0x00,
            DAC_2 = 0x01
        }

        public enum DacSettings : byte
        {
            ProbeData = 0x00,
            DeviceProperties = 0x01
        }

        /// <summary>
        /// Bits 0x01, 0x02, 0x04 and 0x80 are named, and bits 0x08 to 0x40 are not. A byte of 0x81
        /// reads as PropertiesChanged | InitRequest.
        /// </summary>
        [Flags]
        public enum DeviceStatusFlags : byte
        {
            PropertiesChanged = 0x01,
            StatusChanged = 0x02,
            WriteProtected = 0x04,
            InitRequest = 0x80
        }

        /// <summary>
        /// Unknown is 0, so a default field reads as Unknown. Bytes with no member, such as any
        /// from 0x07 to 0x41, cast without error and stay unnamed.
        /// </summary>
        public enum DeviceType : byte
        {
            Unknown = 0x00,
            HCD = 0x01,
            ClipDiffPress = 0x02,
            ClipCO2 = 0x03,
            TCD = 0x04,
            HC2A = 0x05,
            ServiceClip = 0x06,
            LanLoggerOneProbeInput = 0x42,
            LanLoggerDisplay = 0x47,
            LanLoggerTwoPT100 = 0x4A,
            LanLoggerTwoADC = 0x52,
            LanLoggerTwoLogicInput = 0x5A,
            LanDisplay = 0x63,
            LanTwoLogicOutput = 0x72,
            Converter = 0x78,
            NetIo = 0x79,
            Json = 0x7A,
            AndroidDisplay = 0x7B,
            RfLoggerOneValue = 0x81,
            RfLoggerOneProbeInput = 0x82,
            RfLoggerTwoPT100 = 0x8A,
            RfLoggerOneAdc = 0x91,
            RfLoggerTwoAdc = 0x92,
            RfLoggerOneLogicInput = 0x99,
            RfDisplay = 0xA3,
            LanGateway = 0xC0,
            ConverterWithGateway = 0xF8,
            StandAloneGateway = 0xF9
        }

        /// <summary>
        /// Each member is one bit of a 32-bit int, from AmberRf at bit 0 up to MUSTBESET at bit 31.
        /// For example, Lan | Logger | ADC | MUSTBESET = 0x80004048. HasFlag(Lan | Logger) is true
        /// only when both bits are set.
        /// </summary>
        [Flags]
        public enum DeviceTypeFlags
        {
            AmberRf = 0x0000001,
            Wlan = 0x0000002,
            LoRa = 0x0000004,
            Lan = 0x0000008,
            Gateway = 0x0000010,
            Converter = 0x0000020,
            Logger = 0x0000040,
            Display = 0x0000080,
            LoggerDisplay = 0x0000100,
            Monitor = 0x0000200,
            ThirdParty = 0x00000400,
            DeviceWithoutMeasurepoints = 0x00000800,
            DI = 0x0000001000,
            DO = 0x0000002000,
            ADC = 0x0000004000,
            DAC = 0x0000008000,
            CanAdjust = 0x00010000,
            HasProbe = 0x00020000,
            HasAuditTrail = 0x00040000,
            HasStateLogg = 0x00080000,
            HasProperties = 0x00100000,
            HasInputIndex = 0x00200000,
            HasSensorFile = 0x00400000,
            Probes1 = 0x01000000,
            Probes2 = 0x02000000,
            Probes3 = 0x04000000,
            /// <summary>
            /// 0x80000000 exceeds int.MaxValue, so the literal is a uint and needs an unchecked
            /// cast to fit this int-based enum. The result is int.MinValue (-2147483648), so any
            /// value with this bit set is negative as an int.
            /// </summary>
            MUSTBESET = unchecked((int)0x80000000),

        }

        /// <summary>
        /// For codes 1 to 4, the number in the name is 2 raised to the code: Average8 = 0x03
        /// because 2^3 = 8. Code 0 is Average0.
        /// </summary>
        public enum DiffPressFilter : byte
        {
            Average0 = 0x00,
            Average2 = 0x01,
            Average4 = 0x02,
            Average8 = 0x03,
            Average16 = 0x04
        }

        /// <summary>
        /// Index codes in the listed order, so Range250Pa is stored as 0x03, not as 250.
        /// </summary>
        public enum DiffPressSensorRange : byte
        {
            Range25Pa = 0x00,
            Range50Pa = 0x01,
            Range100Pa = 0x02,
            Range250Pa = 0x03,
            Range500Pa = 0x04
        }

        /// <summary>
        /// None is 0x00, and the DLHR variants take consecutive codes 0x03 to 0x05.
        /// </summary>
        public enum DiffPressSensorType : byte
        {
            None = 0x00,
            LDE = 0x01,
            DLVR = 0x02,
            DLHR_16 = 0x03,
            DLHR_17 = 0x04,
            DLHR_18 = 0x05
        }

        /// <summary>
        /// The code is one less than the number in the name. The type is int-based, so a byte field
        /// needs an explicit cast.
        /// </summary>
        public enum DispDecimal
        {
            DEC_1 = 0x00,
            DEC_2 = 0x01
        }

        /// <summary>
        /// Eleven steps coded 0x00 to 0x0A, where the number in each name is ten times the code:
        /// BR70 = 0x07.
        /// </summary>
        public enum DisplayBrightness
        {
            BR0 = 0x00,
            BR10 = 0x01,
            BR20 = 0x02,
            BR30 = 0x03,
            BR40 = 0x04,
            BR50 = 0x05,
            BR60 = 0x06,
            BR70 = 0x07,
            BR80 = 0x08,
            BR90 = 0x09,
            BR100 = 0x0A
        }

        /// <summary>
        /// Contrast_0 sits in the middle at 0x05. The code is the named offset divided by 10, plus
        /// 5: Contrast_minus20 gives -2 + 5 = 0x03, and Contrast_plus40 gives 4 + 5 = 0x09.
        /// </summary>
        public enum DisplayContrast
        {
            Contrast_minus50 = 0x00,
            Contrast_minus40 = 0x01,
            Contrast_minus30 = 0x02,
            Contrast_minus20 = 0x03,
            Contrast_minus10 = 0x04,
            Contrast_0 = 0x05,
            Contrast_plus10 = 0x06,
            Contrast_plus20 = 0x07,
            Contrast_plus30 = 0x08,
            Contrast_plus40 = 0x09,
            Contrast_plus50 = 0x0A
        }

        /// <summary>
        /// Besides the codes 0x00 and 0x01, 0xFF (255) names Disabled_All, so a byte 0xFF cast to
        /// this type gives Disabled_All.
        /// </summary>
        public enum EnableDisabeDac
        {
            Disabled = 0x00,
            Enabled = 0x01,
            Disabled_All = 0xFF
        }

        /// <summary>
        /// FIX_VALUE is 0, so a default field reads as FIX_VALUE.
        /// </summary>
        public enum ErrorValue : byte
        {
            FIX_VALUE = 0x00,
            MIN_VALUE = 0x01,
            MAX_VALUE = 0x02
        }

        /// <summary>
        /// Members share numbers with the AuditTrailType members of the same name, e.g. Info_Pair
        /// is 0x07D6 in both. AuditTrailType codes missing here, such as Error_HW_Reset_STM
        /// (0x000B), cast to an unnamed value.
        /// </summary>
        public enum EventDataType : ushort
        {
            Error_Error = 0x0000,
            Error_Reset = 0x0001,
            Error_WatchdogTimeout = 0x0002,
            Error_BatteryVoltage = 0x0003,
            Error_NoProbe = 0x0004,
            Error_DHCPConflict = 0x0005,
            Error_DefaultPropertiesLoaded = 0x0006,
            Warning_Warning = 0x03E8,
            Warning_BatteryVoltage = 0x03E9,
            Warning_ChangedProbe = 0x03EA,
            Warning_FactoryProperties = 0x03EB,
            Warning_LogDataDeleted = 0x03EC,
            Warning_SoftwareReset = 0x03ED,
            Warning_EventLogDeleted = 0x03EE,
            Info_Info = 0x07D0,
            Info_Sync = 0x07D1,
            Info_Interval = 0x07D2,
            Info_Readout = 0x07D3,
            Info_Properties = 0x07D4,
            Info_ExtSupply = 0x07D5,
            Info_Pair = 0x07D6,
            Info_Unpair = 0x07D7,
            Info_CalibrationMode = 0x07D8,
            Debug_Debug = 0x0BB8,
            Debug_UnableToConnect = 0x0BB9,
            Debug_CannotResolveUrl = 0x0BBA,
            Debug_NetConfigUpdated = 0x0BBA,
            Trace_Trace = 0x0FA0
        }

        /// <summary>
        /// Implicit numbering gives Information 0, Warning 1, Error 2 and Debug 3. AuditTrailLevel
        /// puts Error at 1 and Warning at 2, so levels must be translated by name.
        /// </summary>
        public enum EventLevel
        {
            Information = 0x00,
            Warning,
            Error,
            Debug
        }

        /// <summary>
        /// Three numeric blocks: 0x00 to 0x0C, then decimal 1001 to 1010, then 2001 to 2021.
        /// Dividing by 1000 gives the block, e.g. PairDevice 2005 gives 2 and Watchdog 2 gives 0.
        /// </summary>
        public enum EventType : ushort
        {
            UnknownEvent = 0x00,
            HardwareReset = 0x01,
            Watchdog = 0x02,
            LowBatt = 0x03,
            ProbeDisconnected = 0x04,
            DhcpError = 0x05,
            FactoryReset = 0x06,
            WebServiceUnconnected = 0x07,
            DnsError = 0x08,
            SensorAlarm = 0x09,
            InitialisiationError = 0x0A,
            WifiConnectionError = 0x0B,
            SensorNotConnected = 0x0C,
            BatteryReset = 1001,
            SensorReplaced = 1002,
            SaveFactoryData = 1003,
            DeleteLogfile = 1004,
            SoftwareReset = 1005,
            DeleteEvents = 1006,
            FirmwareUpdate = 1007,
            UpdateTime = 1008,
            RfCommunicationError = 1009,
            OnboardTempWarning = 1010,
            ChangeIntervall = 2001,
            DownloadData = 2002,
            SaveProperties = 2003,
            SupplyChanged = 2004,
            PairDevice = 2005,
            UnpairDevice = 2006,
            CalibrationMode = 2007,
            WebServiceConnected = 2008,
            DnsOk = 2009,
            DhcpChanged = 2010,
            IpChanged = 2011,
            RfChanged = 2012,
            EnvironmentTemp = 2013,
            Adjust = 2014,
            DeviceEnabled = 2015,
            DeviceDisabled = 2016,
            BatteryGood = 2017,
            ProbeConnected = 2018,
            WifiChanged = 2019,
            ApModeChanged = 2020,
            SensorOk = 2021
        }

        /// <summary>
        /// The low four bits match FactoryFlags_Probe, but 0x10 is IsPt1000 here and
        /// SendThirdParameter there. A set 0x10 bit therefore depends on which type reads it.
        /// Example: 0x06 = EnableHumi | EnableTemp.
        /// </summary>
        [Flags]
        public enum FactoryFlags_HCD_IC : byte
        {
            Simulation = 0x01,
            EnableHumi = 0x02,
            EnableTemp = 0x04,
            WriteProtection = 0x08,
            IsPt1000 = 0x10
        }

        /// <summary>
        /// 0x16 = EnableHumi | EnableTemp | SendThirdParameter. value &amp; ~WriteProtection clears
        /// that one bit and leaves the others.
        /// </summary>
        [Flags]
        public enum FactoryFlags_Probe : byte
        {
            Simulation = 0x01,
            EnableHumi = 0x02,
            EnableTemp = 0x04,
            WriteProtection = 0x08,
            SendThirdParameter = 0x10
        }

        /// <summary>
        /// ushort is needed because codes run beyond a byte: the blocks from 0x03E9 (1001) and
        /// 0x07D1 (2001) do not fit one. Truncated to a byte, HF5 0x03EA would read as 0xEA.
        /// </summary>
        public enum FirmwareID : ushort
        {
            Unkown = 0x00,
            LanLogger = 0x01,
            RfMiniLogger = 0x02,
            LanGateway = 0x03,
            HCD = 0x04,
            Converter = 0x05,
            RfLogger = 0x06,
            RfMiniLoggerDi = 0x07,
            RfMiniLoggerLight = 0x08,
            RfMiniLoggerAdc = 0x09,
            LanLoggerDi = 0x0A,
            LanDisplay = 0x0B,
            RfDisplay = 0x0C,
            LanLoggerNTC = 0x0D,
            AndroidMonitor = 0x0E,
            LanDo = 0x0F,
            RfMiniLoggerIxdalinHT = 0x10,
            RfLoggerAdc = 0x11,
            HCD_IC = 0x12,
            HCD_LDP = 0x13,
            StandAloneGateway = 0x14,
            Clip_DiffPress = 0x15,
            Clip_CO2 = 0x16,
            LanLoggerPT100 = 0x17,
            RfLoggerPT100 = 0x18,
            RfMiniLoggerIxdalinBT = 0x19,
            LanAdc = 0x1A,
            LanLoggerD = 0x1B,
            WifiLogger = 0x1C,
            TCD = 0x1D,
            HC2A = 0x1E,
            HF5A = 0x1F,
            HF5A2 = 0x20,
            HF5AD = 0x21,
            HF5A_Kabel = 0x22,
            ServiceClip = 0x23,
            HF3A = 0x24,
            HF32A = 0x25,
            WifiLoggerHCD = 0x26,
            HC2AHeated = 0x27,
            Analog_Frontend = 0x28,
            UNIVERSAL_FW_UPDATE = 0xFE,
            HygroClip = 0x03E9,
            HF5 = 0x03EA,
            HP23 = 0x03EB,
            PF4 = 0x03EC,
            CRP = 0x03ED,
            HLNT = 0x03EE,
            GPFGP2 = 0x03EF,
            Flex = 0x03f0,
            PF5 = 0x03F1,
            DatExel8017IV = 0x07D1,
            DatExel8017V = 0x07D2,
            DatExel8014 = 0x07D3,
        }

        /// <summary>
        /// Sub-commands of the probe firmware update.
        /// </summary>
        public enum FirmwareUpdateCommand : byte
        {
            /// <summary>
            /// Codes start at 0x01 with no zero member, so a default-initialised field holds 0,
            /// which has no name.
            /// </summary>
            Start = 0x01,
            BaudrateSetProbe = 0x02,
            PageErase = 0x03,
            FlashEepromErase = 0x04,
            PageWrite = 0x05,
            Finish = 0x06,
        }

        /// <summary>
        /// Success (0x00) and Done (0x05) are separate codes, so testing for one does not match the
        /// other.
        /// </summary>
        public enum FirmwareUpdateState : byte
        {
            Success = 0x00,
            UpdateError = 0x01,
            IdError = 0x02,
            OldVersion = 0x03,
            Abort = 0x04,
            Done = 0x05,
            CrcError = 0x06,
        }

        /// <summary>
        /// NoSensor (0x00) and Invalid (0xFF) are the two ends of the byte range. Named types use
        /// 0x01 to 0x0B and 0x12.
        /// </summary>
        public enum HumiditySensorType : byte
        {
            NoSensor = 0x00,
            Invalid = 0xFF,
            IN1 = 0x01,
            M1R = 0x02,
            V1 = 0x03,
            HH1 = 0x04,
            HH1SK = 0x05,
            M3R = 0x06,
            A1 = 0x07,
            P14 = 0x08,
            DMS = 0x09,
            K5 = 0x0A,
            HT1 = 0x0B,
            HM1SK = 0x12
        }

        /// <summary>
        /// The code equals the count in the name, e.g. Every20Measurements = 20. Counts between the
        /// listed ones, such as 4, have no name.
        /// </summary>
        public enum LEDBlinkMode : byte
        {
            Off = 0,
            Every1Measurement = 1,
            Every2Measurements = 2,
            Every3Measurements = 3,
            Every5Measurements = 5,
            Every10Measurements = 10,
            Every20Measurements = 20,
            Every30Measurements = 30,
            Every50Measurements = 50,
            Every100Measurements = 100,
        }

        /// <summary>
        /// Code 1 is EveryChange here but Every1Measurement in LEDBlinkMode, so the same byte reads
        /// differently per type.
        /// </summary>
        public enum LEDBlinkMode_Digital : byte
        {
            Off = 0,
            EveryChange = 1
        }

        /// <summary>
        /// NoData (0) and Error (0xFF) are separate codes, and a default field reads as NoData.
        /// </summary>
        public enum LogDataReadStatus : byte
        {
            NoData = 0,
            Ok = 1,
            Error = 0xFF
        }

        public enum LogStartIndicator : byte
        {
            KeyPress = 0x00,
            StartTime = 0x01,
            Command = 0x02
        }

        public enum LogStoreMode : byte
        {
            StartStop = 0x00,
            Endless = 0x01
        }

        public enum LowHigh : byte
        {
            Low = 0x00,
            High = 0x01
        }

        public enum LowPowerMode : byte
        {
            Off = 0x00,
            LowPower = 0x01,
            SingleShot = 0x02
        }

        /// <summary>
        /// 0x06 reads as SensorError | SensorMissing. Zero has no member, so a [Flags] value of 0
        /// formats as "0".
        /// </summary>
        [Flags]
        public enum MeasurePointFlags : byte
        {
            Simulator = 0x01,
            SensorError = 0x02,
            SensorMissing = 0x04
        }

        /// <summary>
        /// ushort because the counter and key types exceed a byte: LogicCounter is 0x012C (300) and
        /// VirtualKey 0x0190 (400), while Unused = 0xFF still fits.
        /// </summary>
        public enum MeasurePointType : ushort
        {
            Adc = 0x00,
            Humi = 0x01,
            Temp = 0x02,
            Aw = 0x03,
            Particle = 0x04,
            DewPoint = 0x10,
            CO2 = 0x20,
            Light = 0x21,
            Pressure = 0x30,
            DiffPressure = 0x31,
            FlowVelocity = 0x32,
            LogicInput = 0x3E,
            LogicOutput = 0x3F,
            CalcedDewPoint = 0x64,
            Frostpoint = 0x65,
            Wetbulb = 0x66,
            HumidAbs = 0x67,
            Difference = 0xC8,
            Ratio = 0xC9,
            Unused = 0xFF,
            LogicCounter = 0x012C,
            AlarmCounter = 0x012D,
            MeasurepointAlarmCounter = 0x012E,
            ActionCounter = 0x012F,
            DeviceUpdateCounter = 0x0130,
            VirtualKey = 0x0190
        }

        /// <summary>
        /// Temp_Humi (0x03) equals Temp | Humi numerically, but without [Flags] it is its own
        /// member.
        /// </summary>
        public enum MeasurementFilter
        {
            Off = 0x00,
            Temp = 0x01,
            Humi = 0x02,
            Temp_Humi = 0x03
        }

        /// <summary>
        /// Adjust codes 0x20 to 0x25 and 0x31 to 0x35 match RfAdjustCommand in name and number.
        /// Other codes differ from RfCommand; for example, ReadProperties is 0x03 here and 0x0D
        /// there.
        /// </summary>
        public enum ModBusCommand : byte
        {
            ReadIdentify = 0x00,
            ReadMeasurement = 0x01,
            ReadProperties = 0x03,
            WriteProperties = 0x04,
            ReadLogData = 0x05,
            ReadStatus = 0x07,
            ReadFactory = 0x09,
            WriteFactory = 0x0A,
            ReadMeasureDefinition = 0x0B,
            WriteMeasureDefinition = 0x0C,
            FirmwareUpdate = 0x12,
            ReadEventLog = 0x15,
            ReadStatusLog = 0x18,
            InitFirmwareUpdate = 0x19,
            SendFirmwareData = 0x1A,
            EndFirmwareUpdate = 0x1B,
            ReadAdjustInfo = 0x20,
            Acquire = 0x21,
            AcquireAdjust = 0x22,
            Adjust = 0x23,
            DeleteAcquired = 0x24,
            ResetAdjust = 0x25,
            Gewichten = 0x2F,
            AcquireFactory = 0x31,
            AcquireAdjustFactory = 0x32,
            AdjustFactory = 0x33,
            DeleteAcquiredFactory = 0x34,
            ResetAdjustFactory = 0x35,
            AdjustADC = 0x36,
            DeleteAdjustAdc = 0x37,
            ReadAdjustAdc = 0x38,
            ReadLogConfig = 0x39,
            WriteLogConfig = 0x3A,
            ReadFlashPage = 0x40,
            ReadEeprom = 0x41,
            WriteEeprom = 0x42,
            ReadRawValues = 0x43,
            WriteProtection = 0x44,
            ReadCalibration = 0x45,
            WriteCalibration = 0x46,
            ReadAuditTrail = 0x47,
            GetDacSetting = 0x48,
            SetPassword = 0x49,
            ResetPassword = 0x4A,
            ReadEventData = 0x50,
            Test = 0x60,
            SAGCommand = 0x61,
            Discovery = 0x65,
            WriteNetworkConfig = 0x67,
            ReadWifiConnection = 0x73,
            WriteWifiConnection = 0x74,
            ReadNtcCurveSensorData = 0x75,
            WriteNtcCurveSensorData = 0x76,
        }

        /// <summary>
        /// The byte is an index, not a rate: Baud_115200 is 5. In ProbeUpdateBaudrate, Baud_38400
        /// is 3, not 2, so conversion goes by name.
        /// </summary>
        public enum ModbusBaudrate : byte
        {
            Baud_9600 = 0,
            Baud_19200 = 1,
            Baud_38400 = 2,
            Baud_57600 = 3,
            Baud_76800 = 4,
            Baud_115200 = 5,
            Baud_Limit = 6,
            Baud_Reserved = 7
        }

        /// <summary>
        /// Implicit numbering 0 to 3 in declaration order, so reordering or inserting members
        /// changes every later code.
        /// </summary>
        public enum ModbusByteOrderType
        {
            BigEndian,
            LittleEndian,
            MidBigEndian,
            MidLittleEndian
        }

        /// <summary>
        /// Implicit codes: WordSwap is 0 and NoChange 3. ModbusFloatOrderTypeTransmitter has
        /// NO_SWAP at 0 and WORD_SWAP at 3, the reverse positions.
        /// </summary>
        public enum ModbusFloatOrderType
        {
            WordSwap,
            ByteSwap,
            ByteAndWordSwap,
            NoChange
        }

        /// <summary>
        /// Only NO_SWAP is explicit; the others count on: BYTE_WORD_SWAP 1, BYTE_SWAP 2, WORD_SWAP
        /// 3.
        /// </summary>
        public enum ModbusFloatOrderTypeTransmitter
        {
            NO_SWAP = 0,
            BYTE_WORD_SWAP,
            BYTE_SWAP,
            WORD_SWAP,
        }

        public enum ModbusParity : byte
        {
            Parity_None = 0,
            Parity_Even = 1,
            Parity_Odd = 2
        }

        /// <summary>
        /// Implicit numbering makes each code one less than the stop-bit count: STOP_BIT_1 is 0 and
        /// STOP_BIT_2 is 1.
        /// </summary>
        public enum ModbusStopBit
        {
            STOP_BIT_1,
            STOP_BIT_2
        }

        public enum OperationMode : byte
        {
            HygroSoft = 0x00,
            RMS = 0x01
        }

        public enum OutputCalibrationOperation : byte
        {
            Write = 0x55,
            ClearAll = 0xAA,
        }

        /// <summary>
        /// MONI bits sit in the low byte and SCAL bits in the second byte. For value n and output
        /// m, the MONI bit is 1 &lt;&lt; (2*(n-1) + (m-1)), and the SCAL bit is the same shifted
        /// left by 8. Example: VAL2_OUT1 gives bit 2, so MONI 0x0004 and SCAL 0x0400.
        /// </summary>
        [Flags]
        public enum OutputError
        {
            OUT_ERRORS_OFF = 0x0000,
            VAL1_OUT1_MONI_ERR = 0x0001,
            VAL1_OUT2_MONI_ERR = 0x0002,
            VAL2_OUT1_MONI_ERR = 0x0004,
            VAL2_OUT2_MONI_ERR = 0x0008,
            VAL3_OUT1_MONI_ERR = 0x0010,
            VAL3_OUT2_MONI_ERR = 0x0020,
            VAL1_OUT1_SCAL_ERR = 0x0100,
            VAL1_OUT2_SCAL_ERR = 0x0200,
            VAL2_OUT1_SCAL_ERR = 0x0400,
            VAL2_OUT2_SCAL_ERR = 0x0800,
            VAL3_OUT1_SCAL_ERR = 0x1000,
            VAL3_OUT2_SCAL_ERR = 0x2000,
            OUT1_LOAD_ERR = 0x4000,
            OUT2_LOAD_ERR = 0x8000
        }

        /// <summary>
        /// Endstufe0_1V comes last at 0x04, so code order does not follow the size of the range.
        /// </summary>
        public enum OutputRange : byte
        {
            Endstufe0_5V = 0x00,
            Endstufe0_10V = 0x01,
            Endstufe0_20mA = 0x02,
            Endstufe4_20mA = 0x03,
            Endstufe0_1V = 0x04
        }

        public enum OutputSelection : byte
        {
            Unused = 0x00,
            Value1 = 0x01,
            Value2 = 0x02,
            Value3 = 0x03
        }

        /// <summary>
        /// OutputSourceTemp keeps None and Temp at the same numbers, 0x00 and 0x02, so its values
        /// cast here keep their names. Humi (0x01) and Calc (0x03) cast the other way become
        /// unnamed.
        /// </summary>
        public enum OutputSource
        {
            None = 0x00,
            Humi = 0x01,
            Temp = 0x02,
            Calc = 0x03
        }

        public enum OutputSourceTemp
        {
            None = 0x00,
            Temp = 0x02
        }

        /// <summary>
        /// Codes 0 to 2 match TransmitterCalculation's None, DewPoint and FrostPoint, so these
        /// three cast by value. Codes 3 to 12 from there have no name here.
        /// </summary>
        public enum ProbeCalculation : byte
        {
            None = 0x00,
            DewPoint = 0x01,
            FrostPoint = 0x02
        }

        /// <summary>
        /// Named bits are 0, 1, 4, 5 and 8 to 11; for example, 0x0102 = PROBE_ERROR_CRC |
        /// PROBE_ERROR_1_VALUE1. PROBE_ERRORS_OFF is zero, so HasFlag with it is always true.
        /// </summary>
        [Flags]
        public enum ProbeError
        {
            PROBE_ERRORS_OFF = 0x0000,
            PROBE_NO_PROBE_ERROR = 0x0001,
            PROBE_ERROR_CRC = 0x0002,
            PROBE_SENSOR_ERROR1 = 0x0010,
            PROBE_SENSOR_ERROR2 = 0x0020,
            PROBE_ERROR_1_VALUE1 = 0x0100,
            PROBE_ERROR_1_VALUE2 = 0x0200,
            PROBE_ERROR_2_VALUE1 = 0x0400,
            PROBE_ERROR_2_VALUE2 = 0x0800
        }

        public enum ProbeGainType : ushort
        {
            Wall = 0,
            Duct = 1,
            Cable2m = 2,
            Cable5m = 3,
            CustomGain = 4
        }

        /// <summary>
        /// Unchanged takes 0 and the rates start at 1, so Baud_115200 is 6 here but 5 in
        /// ModbusBaudrate.
        /// </summary>
        public enum ProbeUpdateBaudrate : byte
        {
            Unchanged = 0,
            Baud_19200 = 1,
            Baud_29000 = 2,
            Baud_38400 = 3,
            Baud_57600 = 4,
            Baud_76800 = 5,
            Baud_115200 = 6,
            Baud_222200 = 7,
            Baud_500000 = 8
        }

        /// <summary>
        /// The code is four minus the wire count: Wire_4 is 0x00 and Wire_2 is 0x02.
        /// </summary>
        public enum RTDMeasure : byte
        {
            Wire_4 = 0x00,
            Wire_3 = 0x01,
            Wire_2 = 0x02
        }

        public enum RTDTyp : byte
        {
            PT100 = 0x00,
            PT1000 = 0x01
        }

        /// <summary>
        /// Byte values equal the ModBusCommand adjust entries, e.g. Acquire 0x21 and
        /// ResetAdjustFactory 0x35. ModBusCommand's ADC adjust and Gewichten codes have no member
        /// here.
        /// </summary>
        public enum RfAdjustCommand : byte
        {
            ReadAdjustInfo = 0x20,
            Acquire = 0x21,
            AcquireAdjust = 0x22,
            Adjust = 0x23,
            DeleteAcquired = 0x24,
            ResetAdjust = 0x25,
            AcquireFactory = 0x31,
            AcquireAdjustFactory = 0x32,
            AdjustFactory = 0x33,
            DeleteAcquiredFactory = 0x34,
            ResetAdjustFactory = 0x35,
        }

        /// <summary>
        /// Some codes at or above 0x80 equal a lower code plus bit 0x80: UpdateMeasurement 0x80 =
        /// ReadIdentify | 0x80, InitRequest 0x81 = InitRequestAck | 0x80, SyncRequest 0x84 = Sync |
        /// 0x80, and FirmwareUpdateAnswer 0xA9 = FirmwareUpdate 0x29 | 0x80.
        /// </summary>
        public enum RfCommand : byte
        {
            ReadIdentify = 0x00,
            InitRequestAck = 0x01,
            Init = 0x02,
            Sync = 0x04,
            PairingRequest = 0x05,
            DeviceDiscovery = 0x06,
            MonitoringConfigUpdate = 0x07,
            UpdateEncryptionRequest = 0x08,
            SetRfSettings = 0x09,
            GatewayDeviceAssignment = 0x0b,
            SwitchRelais = 0x0c,
            ReadProperties = 0x0d,
            WriteProperties = 0x0e,
            ReadLogData = 0x0f,
            Adjust = 0x10,
            UpdateDisplay = 0x11,
            CalibrationMode = 0x17,
            AdjustADC = 0x28,
            FirmwareUpdate = 0x29,
            WriteFactory = 0x2A,
            LoadDeviceFile = 0x2B,
            BlinkLed = 0x2C,
            GetDeviceIp = 0x2C,
            GetWebCamImage = 0x2D,
            GetConverterSupportedDevices = 0x2E,
            ReadStatus = 0x2F,
            PairToServiceMode = 0x30,
            Unpair = 0x31,
            Test = 0x32,
            DeleteLogData = 0x33,
            WritePairSettings = 0x34,
            ReadFactory = 0x35,
            ResetEnergyCounter = 0x36,
            RestartDevice = 0x37,
            UpdateMeasurement = 0x80,
            InitRequest = 0x81,
            SyncRequest = 0x84,
            FirmwareUpdateAnswer = 0xA9,
            ReadConverterDebugLog = 0xF9,
        }

        /// <summary>
        /// Status byte of the gateway's answers to a radio firmware update request.
        /// </summary>
        public enum FirmwareUpdateStatus : byte
        {
            /// <summary>
            /// Only 0x80 is named. Other status bytes cast to this type are unnamed, and
            /// Enum.IsDefined returns false for them.
            /// </summary>
            Ok = 0x80,
        }

        /// <summary>
        /// Code 0x02 is UpdateInfo here but BaudrateSetProbe in FirmwareUpdateCommand, so the two
        /// sub-command sets do not share numbering.
        /// </summary>
        public enum RfFwUpdateCommand : byte
        {
            Start = 0x01,
            UpdateInfo = 0x02,
            DataPart = 0x03,
            EndUpdate = 0x04,
            TestCommand = 0x05
        }

        /// <summary>
        /// Zero-based: C020mA is 0 and C420mA is 1, where AdcInputType uses 0x03 and 0x04 for the
        /// same names.
        /// </summary>
        public enum RfMiniAdcSubType : byte
        {
            C020mA = 0,
            C420mA = 1
        }

        public enum RfMiniAdcType : byte
        {
            Voltage = 0,
            Current = 1
        }

        /// <summary>
        /// UseR25AndB 0 and Internal 1 match RfMiniNtcType2. From code 2 up they diverge: 2 is
        /// Default here and T10_003_004 there.
        /// </summary>
        public enum RfMiniNtcType : byte
        {
            UseR25AndB = 0,
            Internal = 1,
            Default = 2,
            LowTemp = 3,
            Cryogenic = 4,
        }

        /// <summary>
        /// The order of the T10 codes does not follow the numbers in their names: 2 is T10_003_004
        /// and 4 is T10_001.
        /// </summary>
        public enum RfMiniNtcType2 : byte
        {
            UseR25AndB = 0,
            Internal = 1,
            T10_003_004 = 2,
            T10_002 = 3,
            T10_001 = 4,
            T10_005 = 5,
        }

        /// <summary>
        /// Abort is 0x00, so a default-initialised field reads as Abort.
        /// </summary>
        public enum RfSettingsMode : byte
        {
            Abort = 0x00,
            ApplyImediately = 0x01,
            ApplyScheduled = 0x02,
            Test = 0x03
        }

        /// <summary>
        /// Implicit numbering 0 to 3, so moving a member changes its code.
        /// </summary>
        public enum SAG_AC3000SearchMode
        {
            DigiMasters,
            SingleMasterAtHost,
            SingleSlaveAtHost,
            SingleSalveAtAC3011
        }

        /// <summary>
        /// The converter codes start at 10. Each is 8 above the same-named AutoConv_SearchType
        /// member, e.g. AC3000 2 versus ConverterDeviceAC3000 10.
        /// </summary>
        public enum SAG_SaveDeviceType
        {
            RMSRfDevice = 0,
            ConverterDeviceAC3000 = 10,
            ConverterDeviceHLNT = 11,
            ConverterDeviceFG2 = 12
        }

        public enum SNMPCrypCrypt
        {
            DES = 0,
            AES = 1
        }

        public enum SNMPPassCrypt
        {
            MD5 = 0,
            SHA1 = 1
        }

        public enum SNMPVersion
        {
            V1V2 = 0,
            V3 = 1
        }

        public enum SimDevType
        {
            FwUpdate = 0,
            Sim_HC3 = 1,
            Sim_TCD = 2
        }

        /// <summary>
        /// Probe bits are 0 to 2 and device bits 4 to 6, so value &amp; 0x0007 keeps the probe part
        /// and value &amp; 0x0070 the device part. Example: 0x0021 = PROBE_SIMUL_VALUE1 |
        /// DEV_SIMUL_VALUE2.
        /// </summary>
        [Flags]
        public enum SimulationError
        {
            SIMULATION_OFF = 0x0000,
            PROBE_SIMUL_VALUE1 = 0x0001,
            PROBE_SIMUL_VALUE2 = 0x0002,
            PROBE_SIMUL_VALUE3 = 0x0004,
            DEV_SIMUL_VALUE1 = 0x0010,
            DEV_SIMUL_VALUE2 = 0x0020,
            DEV_SIMUL_VALUE3 = 0x0040
        }

        /// <summary>
        /// Two blocks: 0x01 to 0x06 plus 0x0A, then three codes written in decimal as 100 to 102
        /// (0x64 to 0x66).
        /// </summary>
        public enum StandAloneGwCommand_Modbus : byte
        {
            EnableRespondRfPairingRequests = 0x01,
            PollReceviedRfDeviceInitData = 0x02,
            SendRfDeviceInitData = 0x03,
            AddRfDevice = 0x04,
            ReadDeviceInfo = 0x05,
            ReadMeasurePointInfo = 0x06,
            SearchDevice = 0x0A,
            AddDevice = 100,
            DeleteDevice = 101,
            ChangeDeviceNameInterval = 102,
        }

        /// <summary>
        /// The enum is int-based, but the values are the byte patterns 0x55 (85) and 0xAA (170), as
        /// in AdjustClear.
        /// </summary>
        public enum StatePassword
        {
            Ok = 85,
            Not_Ok = 170,
        }

        /// <summary>
        /// DHCP | Modbus is 0x09. A byte of 0x00 has no name and formats as "0".
        /// </summary>
        [Flags]
        public enum TCPFlags : byte
        {
            DHCP = 0x01,
            DNS = 0x02,
            Discovery = 0x04,
            Modbus = 0x08
        }

        public enum TestCommand_DisplayTestMode : byte
        {
            FullPixelsWhite = 0x00,
            NoPixelsWhite = 0x01,
            NoPixelsRed = 0x02
        }

        /// <summary>
        /// Explicit sub-codes run without gaps from 0x01 to 0x43. TestCommand_Modbus_CoreBusiness
        /// repeats these numbers up to 0x38 only.
        /// </summary>
        public enum TestCommand_Modbus : byte
        {
            SimCounts = 0x01,
            Reset = 0x02,
            DelEventLog = 0x03,
            DelLogData = 0x04,
            ReadFlashPage = 0x05,
            Enable5V = 0x06,
            ReadFirmwareRevision = 0x07,
            ProbeSimulator = 0x08,
            EnableSendToWebService = 0x09,
            EnableLogLocal = 0x0A,
            ForwardRF = 0x0B,
            ReadDevicetime = 0x0C,
            EnableDebugConsole = 0x0D,
            SetDigitalOutput = 0x0E,
            ReadInternalTemp = 0x0F,
            SetDisplayTestMode = 0x10,
            ReadFlashType = 0x11,
            ReadPCap02Byte = 0x12,
            WritePCap02Byte = 0x13,
            SetMeasureChip = 0x14,
            ResetMeasureChip = 0x15,
            ReadBattery = 0x16,
            WriteBattery = 0x17,
            BlinkLED = 0x18,
            ReadKey = 0x19,
            SetHeating = 0x1A,
            ClearEeprom = 0x1B,
            ExternalRefAdjust = 0x1C,
            ZeroAdjust = 0x1D,
            BackgroundAdjust = 0x1E,
            AutoBaselineCorrection = 0x1F,
            GetCo2ErrorByte = 0x20,
            GetCo2SpaceTemp = 0x21,
            GetCo2VCAP1 = 0x22,
            GetCo2VCAP2 = 0x23,
            ReadBatteryCharge = 0x24,
            TestDns = 0x25,
            TestWebService = 0x26,
            ClearDataFlash = 0x27,
            Watchdog = 0x28,
            SetDisplayTestModeLanD = 0x29,
            TestBuzzer = 0x2A,
            Watchdog2 = 0x2B,
            SetOutputValue = 0x2C,
            AcquireOutput = 0x2D,
            ClearOutput = 0x2E,
            GetAdjustData = 0x2F,
            SetLoadFactor = 0x30,
            ReadInternalTempFloat = 0x31,
            SetSimulationType = 0x32,
            AcquireAsicCounts = 0x33,
            AdjClearAsicCounts = 0x34,
            GetAdjustAsicdata = 0x35,
            SetDefaultProperties = 0x36,
            GewichtenInternalValue = 0x37,
            SetDisplayBacklight = 0x38,
            ResetToFactoryDefaults = 0x39,
            ReadKeyStates = 0x3A,
            Sleep = 0x3B,
            TestConnectionSetupStart = 0x3C,
            TestConnectionSetupGetResult = 0x3D,
            StartSoftApMode = 0x3E,
            WriteLoggdata = 0x3F,
            ResetToSystemDefaults = 0x40,
            SetVDDENOperation = 0x41,
            WriteFactoryAdjustInfos = 0x42,
            WriteSensorSerial = 0x43
        }

        /// <summary>
        /// Only SimCounts is explicit; each later member is the previous plus one. Reordering or
        /// inserting a member therefore shifts every code after it. SetDisplayBacklight comes out
        /// as 56 (0x38), the same as in TestCommand_Modbus.
        /// </summary>
        public enum TestCommand_Modbus_CoreBusiness : byte
        {
            SimCounts = 1,
            Reset,
            DelEventLog,
            DelLogData,
            ReadFlashPage,
            Enable5V,
            ReadFirmwareRevision,
            ProbeSimulator,
            EnableSendToWebService,
            EnableLogLocal,
            ForwardRF,
            ReadDevicetime,
            EnableDebugConsole,
            SetDigitalOutput,
            ReadInternalTemp,
            SetDisplayTestMode,
            ReadFlashType,
            ReadPCap02Byte,
            WritePCap02Byte,
            SetMeasureChip,
            ResetMeasureChip,
            ReadBattery,
            WriteBattery,
            BlinkLED,
            ReadKey,
            SetHeating,
            ClearEeprom,
            ExternalRefAdjust,
            ZeroAdjust,
            BackgroundAdjust,
            AutoBaselineCorrection,
            GetCo2ErrorByte,
            GetCo2SpaceTemp,
            GetCo2VCAP1,
            GetCo2VCAP2,
            ReadBatteryCharge,
            TestDns,
            TestWebService,
            ClearDataFlash,
            Watchdog,
            SetDisplayTestModeLanD,
            TestBuzzer,
            Watchdog2,
            SetOutputValue,
            AcquireOutput,
            ClearOutput,
            GetAdjustData,
            SetLoadFactor,
            ReadInternalTempFloat,
            SetSimulationType,
            AcquireAsicCounts,
            AdjClearAsicCounts,
            GetAdjustAsicdata,
            SetDefaultProperties,
            GewichtenInternalValue,
            SetDisplayBacklight,
            /// <summary>
            /// Implicitly 0x39, the number TestCommand_Modbus gives ResetToFactoryDefaults. The
            /// following members reach SetDefaultMeasurementDef at 0x40, so from here on equal
            /// bytes name different commands in the two enums.
            /// </summary>
            ReadErrors,
            OutputCalibrationData,
            ReadOutputCalibrationData,
            WriteOutputCalibrationReference,
            ReadDacFrequencyConfig,
            WriteDacFrequencyConfig,
            ReadGewichtenHumiValues,
            SetDefaultMeasurementDef,
        }

        /// <summary>
        /// ReadInternalTemp is 1 and the next nine count on to AdjustInternalTempSensor at 10.
        /// ReadBatteryCharge is set to 0x24 explicitly, matching TestCommand_Modbus, while
        /// ReadBattery is 3 here and 0x16 there.
        /// </summary>
        public enum TestCommand_Rf : byte
        {
            ReadInternalTemp = 1,
            ReadFlashType,
            ReadBattery,
            WriteBattery,
            Enable5V,
            ReadFirmwareRevision,
            SetDisplayTestMode,
            ReadEeprom,
            WriteEeprom,
            AdjustInternalTempSensor,
            ReadBatteryCharge = 0x24
        }

        /// <summary>
        /// Sequential codes 0 to 12, so a default field reads as None.
        /// </summary>
        public enum TransmitterCalculation : byte
        {
            None = 0,
            DewPoint = 1,
            FrostPoint = 2,
            WetBlubTemperature = 3,
            Enthalpy = 4,
            PsychrometricDifference = 5,
            VapourConcentration = 6,
            SpecificHumidity = 7,
            MixingRatioByWeight = 8,
            VapourPartialPressure = 9,
            VapourSaturationPressure = 10,
            SaturationVapourConcentration = 11,
            MixingRatioByVolume = 12
        }

        public enum UnitType : byte
        {
            Metric = 0x00,
            Imerial = 0x01
        }

        /// <summary>
        /// ReadProperties 0x0D and ReadLoggData 0x0F share numbers with RfCommand, but
        /// PairingRequest is 0x01 here and 0x05 there.
        /// </summary>
        public enum WebCommand : byte
        {
            NoCommand = 0x00,
            PairingRequest = 0x01,
            SendMeasurement = 0x04,
            ReadProperties = 0x0D,
            ReadLoggData = 0x0F,
            ReadEvents = 0x15,
            ReadStatusLog = 0x19
        }

        /// <summary>
        /// The names are lower case, so ToString() gives "http" or "https", and Enum.Parse of
        /// either string returns the member.
        /// </summary>
        public enum WebServiceScheme : byte
        {
            http = 0,
            https = 1
        }

        /// <summary>
        /// UseR25AndB shares 0 with the RfMini NTC types, but code 1 is SensorDataFile here instead
        /// of Internal.
        /// </summary>
        public enum WifiNtcType : byte
        {
            UseR25AndB = 0,
            SensorDataFile = 1,
        }
    }
}

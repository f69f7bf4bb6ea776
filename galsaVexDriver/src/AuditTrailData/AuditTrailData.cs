/*
 * Holds audit trail events and turns each one's parameters into text. AuditTrailDataEntry stores
 * the timestamp, type, raw data bytes and two numeric parameters. Each subclass overrides
 * FormatParameter to read the raw Data bytes, to read Param1 and Param2, or to return fixed text.
 * The XmlInclude list names every subclass here, so XmlSerializer can write and read them through
 * base-typed references such as the AuditTrailEvents list.
 */
using System.Collections;
using System.Xml.Serialization;

namespace galsaVex.Driver.AuditTrailData
{
    public abstract class AuditTrailData
    {
        public List<AuditTrailDataEntry> AuditTrailEvents { get; set; }

        /// <summary>
        /// The list starts empty instead of null, so callers can add events right away.
        /// </summary>
        public AuditTrailData()
        {
            this.AuditTrailEvents = new List<AuditTrailDataEntry>();
        }
    }

    [XmlInclude(typeof(ErrorResetAuditTrailDataEntry))]
    [XmlInclude(typeof(ErrorWatchdogTimeoutAuditTrailDataEntry))]
    [XmlInclude(typeof(ErrorNoProbeAuditTrailDataEntry))]
    [XmlInclude(typeof(ErrorDHCPConflictAuditTrailDataEntry))]
    [XmlInclude(typeof(ErrorDefaultPropertiesLoadedAuditTrailDataEntry))]
    [XmlInclude(typeof(WarningProbeChangedAuditTrailDataEntry))]
    [XmlInclude(typeof(WarningFactoryDataSavedAuditTrailDataEntry))]
    [XmlInclude(typeof(WarningFirmwareUpdateAuditTrailDataEntry))]
    [XmlInclude(typeof(WarningChangePasswordAuditTrailDataEntry))]
    [XmlInclude(typeof(InfoSyncAuditTrailDataEntry))]
    [XmlInclude(typeof(InfoIntervalAuditTrailDataEntry))]
    [XmlInclude(typeof(InfoLogDataReadAuditTrailDataEntry))]
    [XmlInclude(typeof(InfoExtSupplyAuditTrailDataEntry))]
    [XmlInclude(typeof(InfoCalibrationModeAuditTrailDataEntry))]
    public class AuditTrailDataEntry
    {
        public DateTime Timestamp { get; set; }
        public AuditTrailType Type { get; set; }
        /// <summary>
        /// Param1 and Param2 are set only for the types whose text is built from them.
        /// </summary>
        public UInt32 Param1 { get; set; }
        public UInt32 Param2 { get; set; }
        public byte[] Data { get; set; }

        /// <summary>
        /// The base returns an empty string, which is what entries with unknown type codes show.
        /// </summary>
        public virtual string FormatParameter => "";
    }

    public class ErrorResetAuditTrailDataEntry: AuditTrailDataEntry
    {
        /// <summary>
        /// BitArray(byte[]) orders bits byte by byte, least significant bit first, before
        /// StringHelper renders them; for example, Data {0x01} gives bit 0 set and bits 1 to 7
        /// clear.
        /// </summary>
        public override string FormatParameter => StringHelper.BitArrayToString(new BitArray(this.Data));
    }

    public class ErrorWatchdogTimeoutAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter => "Watchdog TimeOut";
    }

    public class ErrorNoProbeAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                // This needs at least 4 Data bytes, and the serial is read in machine byte order.
                var serialNumber = BitConverter.ToUInt32(this.Data, 0);
                return $"Serial number of the attached probe: {serialNumber}";
            }
        }
    }

    public class ErrorDHCPConflictAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter => StringHelper.BitArrayToString(new BitArray(this.Data));
    }

    public class ErrorDefaultPropertiesLoadedAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter => StringHelper.BitArrayToString(new BitArray(this.Data));
    }

    public class WarningProbeChangedAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            { 
                // This needs at least 8 Data bytes, with the old serial at offset 0 and the new
                // one at offset 4.
                var serialNumberOld = BitConverter.ToUInt32(this.Data, 0);
                var serialNumberNew = BitConverter.ToUInt32(this.Data, 4);

                return $"Old serial {serialNumberOld} -> New serial {serialNumberNew}";
            }
        }
    }

    public class WarningFactoryDataSavedAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter => "Factory data saved";
    }

    public class WarningFirmwareUpdateAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                // Each version takes one byte for major and one for minor; for example, Data
                // {1,2,1,3} gives FW Old v1.2 -> FW New v1.3.
                var versionOld = $"v{this.Data[0]}.{this.Data[1]}";
                var versionNew = $"v{this.Data[2]}.{this.Data[3]}";
                return "FW Old " + versionOld + " -> FW New " + versionNew;
            }
        }
    }

    public class WarningChangePasswordAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                // Any non-zero Param1 counts as active; for example, a value of 1 gives Change PW
                // mode: True.
                var isActive = this.Param1 != 0;
                return $"Change PW mode: {isActive.ToString()}";
            }
        }
    }

    public class InfoSyncAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                // Param1 and Param2 hold the old and new times in the same raw form as entry
                // timestamps and go through the same byte conversion.
                var oldTime = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(this.Param1));
                var newTime = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(this.Param2));
                return $"{oldTime.ToString()} -> {newTime.ToString()}";
            }
        }
    }

    public class InfoIntervalAuditTrailDataEntry : AuditTrailDataEntry
    {
        /// <summary>
        /// Param1 counts seconds; for example, 90 renders as 00:01:30.
        /// </summary>
        public override string FormatParameter => TimeSpan.FromSeconds(this.Param1).ToString();
    }

    public class InfoLogDataReadAuditTrailDataEntry : AuditTrailDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                // Param1 and Param2 are the start and end of the data range that was read,
                // converted like entry timestamps.
                var start = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(this.Param1));
                var end = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(this.Param2));
                return $"{start.ToString()} .. {end.ToString()}";
            }
        }
    }

    public class InfoExtSupplyAuditTrailDataEntry : AuditTrailDataEntry
    {
        /// <summary>
        /// A non-zero Param1 renders as True and zero as False.
        /// </summary>
        public override string FormatParameter => (this.Param1 != 0).ToString();
    }

    public class InfoCalibrationModeAuditTrailDataEntry : AuditTrailDataEntry
    {
        /// <summary>
        /// Param1 comes from the first data byte, so any non-zero byte renders as True.
        /// </summary>
        public override string FormatParameter => (this.Param1 != 0).ToString();
    }
}

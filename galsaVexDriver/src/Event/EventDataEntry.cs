/*
 * One raw event-log record: a timestamp, a type code and two 32-bit parameters, plus a virtual
 * text form of the parameters that subclasses override per type.
 */
using System;
using System.Xml.Serialization;
using galsaVex.Enums;

namespace galsaVex.Driver.Event
{
    /// <summary>
    /// Each XmlInclude lets XmlSerializer write and read that subclass through an
    /// EventDataEntry-typed member; a new subclass needs its own line here.
    /// </summary>
    [XmlInclude(typeof(ErrorResetEventDataEntry))]
    [XmlInclude(typeof(ErrorNoProbeEventDataEntry))]
    [XmlInclude(typeof(ErrorDHCPConflictEventDataEntry))]
    [XmlInclude(typeof(WarningProbeChangedEventDataEntry))]
    [XmlInclude(typeof(InfoSyncEventDataEntry))]
    [XmlInclude(typeof(InfoIntervalEventDataEntry))]
    [XmlInclude(typeof(InfoLogDataReadEventDataEntry))]
    [XmlInclude(typeof(InfoExtSupplyEventDataEntry))]
    [XmlInclude(typeof(InfoCalibrationModeEventDataEntry))]
    public class EventDataEntry
    {
        public DateTime Timestamp { get; set; }

        public EventDataType Type { get; set; }

        public uint Param1 { get; set; }

        public uint Param2 { get; set; }

        /// <summary>
        /// The base returns an empty string, which is what records with an unrecognized type code
        /// show.
        /// </summary>
        public virtual string FormatParameter
        {
            get
            {
                return "";
            }
        }
    }
}

/*
 * Abstract holder for a list of parsed event entries; the constructor starts the list empty so
 * callers can add to it at once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event
{
    [ClassNiceName("Event data")]
    public abstract class EventData
    {
        public List<EventDataEntry> Events { get; set; }

        public 
            EventData()
        {
            Events = new List<EventDataEntry>();
        }
    }
}

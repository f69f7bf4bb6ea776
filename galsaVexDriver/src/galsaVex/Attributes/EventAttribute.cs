/*
 * Tags an EventType. Having no AttributeUsage, it gets the defaults: any target, single use,
 * inherited.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Attributes
{
    public class EventAttribute : Attribute
    {
        public EventAttribute(EventType eventtype)
        {
            EventType = eventtype;
        }

        public EventType EventType { get; }
    }
}

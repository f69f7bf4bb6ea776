/*
 * Abstract event record: subclasses supply Type and Level, Parse turns raw parameter bytes into
 * Parameter text, and Timestamp is set from outside.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    public abstract class EventEntry
    {
        public abstract EventType Type { get; }
        public abstract EventLevel Level { get; }

        public abstract void Parse(byte[] para);

        public DateTime Timestamp { get; set; }
        public string Parameter { get; set; }
    }
}

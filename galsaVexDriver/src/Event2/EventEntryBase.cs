using System;
using System.Text;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    public abstract class EventEntryBase : EventEntry
    {
        public override EventType Type
        {
            get
            {
                // The type comes from the EventAttribute on the concrete class. A subclass without
                // that attribute would fail here.
                var eventAttribute = AttributeHelper.GetObjAttribute<EventAttribute>(this);
                return eventAttribute.EventType;
            }
        }

        public override EventLevel Level
        {
            get
            {
                // The level is taken from numeric ranges of the type: below 1000 is Error, 1000 to
                // 1999 is Warning, 2000 to 2999 is Information, and 3000 and up is Debug.
                int t = (int)Type;
                if (t < 1000)
                {
                    return EventLevel.Error;
                }
                else if (t < 2000)
                {
                    return EventLevel.Warning;
                }
                else if (t < 3000)
                {
                    return EventLevel.Information;
                }
                else
                {
                    return EventLevel.Debug;
                }
            }
        }

        /// <summary>
        /// interprets a 4 bytes parameter as IP v4 address
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 4 byte IP address starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseIp(byte[] para, int offset)
        {
            // The check needs bytes offset to offset+3 to exist. A shorter parameter gives
            // "invalid" and never throws.
            if (para.Length > offset + 3)
            {
                return $"{para[offset]}.{para[offset + 1]}.{para[offset + 2]}.{para[offset + 3]}";
            }

            return "invalid";
        }

        /// <summary>
        /// interprets the parameter as string; assumes utf8 string to end of event entry
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where string starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseString(byte[] para, int offset)
        {
            if (para.Length > offset)
            {
                // Decodes everything from offset to the end of the array. The trailing NUL padding
                // is trimmed after decoding.
                var str = Encoding.UTF8.GetString(para, offset, para.Length - offset);
                return str.TrimEnd('\0');
            }

            return "<empty>";
        }

        /// <summary>
        /// interprets 4 bytes param as int32 value
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 4 byte integer starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseInt(byte[] para, int offset)
        {
            if (para.Length > offset + 3)
            {
                // BitConverter uses machine byte order, which matches the little-endian layout on
                // the usual platforms.
                int i = BitConverter.ToInt32(para, offset);
                return i.ToString();
            }

            return "invalid";
        }

        /// <summary>
        /// interprets 4 bytes param as float
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 4 byte float starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseFloat(byte[] para, int offset)
        {
            if (para.Length > offset + 3)
            {
                float f = BitConverter.ToSingle(para, offset);
                return f.ToString();
            }

            return "invalid";
        }

        /// <summary>
        /// interprets 2 bytes param as 16 bit integer value
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 2 byte integer starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseShort(byte[] para, int offset)
        {
            if (para.Length > offset + 1)
            {
                short s = BitConverter.ToInt16(para, offset);
                return s.ToString();
            }

            return "invalid";
        }

        /// <summary>
        /// Interprets one byte parameter as index in an array of enums given as string array
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where index byte (given as directly for arrays) starts</param>
        /// <param name="content">list of string to define enums</param>
        /// <returns>string representation of event</returns>
        protected string ParseEnum(byte[] para, int offset, string[] content)
        {
            // Checks both that the byte exists and that its value is a valid index. For example,
            // value 3 with a 3-item array gives "invalid parameter".
            if (para.Length > offset && content.Length > para[offset])
            {
                var enumValue = para[offset];
                return content[enumValue];
            }

            return "invalid parameter";
        }

        /// <summary>
        /// interprets 2 bytes param as version number x.y format
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 2 byte version starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseVersion(byte[] para, int offset)
        {
            if (para.Length > offset + 1)
            {
                // Each byte is one part of the version, so bytes 2 and 5 give "V2.5".
                var major = para[offset];
                var minor = para[offset + 1];
                return $"V{major}.{minor}";
            }

            return "invalid";
        }

        /// <summary>
        /// interprets 4 bytes param as date time 1970 based time stamp
        /// </summary>
        /// <param name="para">parameter field of event entry</param>
        /// <param name="offset">offset where 4 byte timestamp starts</param>
        /// <returns>string representation of event</returns>
        protected string ParseDate(byte[] para, int offset)
        {
            // A signed 32-bit count of seconds since the Unix epoch in UTC, formatted with the
            // current culture's general pattern.
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (para.Length > offset + 3)
            {
                int i = BitConverter.ToInt32(para, offset);
                return origin.AddSeconds(i).ToString("G");
            }

            return "invalid";
        }
    }
}

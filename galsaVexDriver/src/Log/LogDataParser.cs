/*
 * Turns raw log memory pages into LogDataEntry records, each a timestamp plus lists of float
 * values keyed by measure point type. Each ParseFormatNPage method decodes one page layout and
 * returns an empty list when the page length is wrong. Most layouts begin with a start time and an
 * interval in seconds, followed by samples spaced by that interval. AutoParseRfLogData reads a
 * format byte, finds the page size and parse method by name through reflection, and feeds each
 * page to that method. CheckIntervallAddHoles marks time gaps in an entry list with
 * PositiveInfinity values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace galsaVex.Driver.Log
{
    /// <summary>
    /// One decoded sample: a time and, for each measure point type, one or more values. The parsers
    /// store NaN for a sample recorded as missing, and CheckIntervallAddHoles uses PositiveInfinity
    /// for gap markers.
    /// </summary>
    public class LogDataEntry
    {
        public DateTime Timestamp { get; set; }

        public Dictionary<Enums.MeasurePointType, List<float>> MeasureValues { get; set; }

        public LogDataEntry()
        {
            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>();
        }
    }

    public static class LogDataParser
    {
        /// <summary>
        /// Pairs a measure point type with a value so that ValuesToDictionary can group values of
        /// the same type.
        /// </summary>
        private class TypeValue
        {
            public Enums.MeasurePointType Type { get; set; }

            public float Value { get; set; }

            public static TypeValue Create(Enums.MeasurePointType type, float value)
            {
                return new TypeValue
                {
                    Type = type,
                    Value = value
                };
            }
        }

        /// <summary>
        /// Epoch for format 4 records, whose timestamps are whole seconds counted from this UTC
        /// instant.
        /// </summary>
        public static readonly DateTime FORMAT4_STARTDATE = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Page sizes in bytes; for example 8 * 30 is 240 and 2 + 6 * 4 is 26. FindPageLength finds
        /// each one by the name PAGESIZE_FORMAT plus the format number. Renaming a field, or
        /// turning it into a property, makes AutoParseRfLogData reject that format.
        /// </summary>
        public static readonly int PAGESIZE_FORMAT5 = 8 * 30;

        public static readonly int PAGESIZE_FORMAT7 = 2 + 6 * 4;

        public static readonly int PAGESIZE_FORMAT8 = 8 * 30;

        public static readonly int PAGESIZE_FORMAT9 = 2 + 6 * 4;

        public static readonly int PAGESIZE_FORMAT10 = 8 * 7;

        public static readonly int PAGESIZE_FORMAT11 = 2 + 4 * 13;

        public static readonly int PAGESIZE_FORMAT12 = 2 + 6 * 4;

        /// <summary>
        /// Decodes a page of 4-byte records: the low 31 bits are seconds after FORMAT4_STARTDATE
        /// and the top bit is one logic input, stored as 1 or 0. For example, 0x8000003C gives 60
        /// seconds after the epoch with input 1. A length that is not a multiple of 4 gives an
        /// empty list. There is no PAGESIZE_FORMAT4 field, so AutoParseRfLogData returns null for
        /// format byte 4.
        /// </summary>
        public static List<LogDataEntry> ParseFormat4Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length % 4 == 0)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    while (memstr.Length - memstr.Position >= 4)
                    {
                        uint v = memstr.ReadUInt();

                        uint time = v & 0x7FFFFFFF;
                        long inputState = v & unchecked((long) 0x80000000L);

                        var ne = new LogDataEntry();

                        // The 31-bit count reaches at most about 68 years past the epoch.
                        ne.Timestamp = FORMAT4_STARTDATE.AddSeconds(time);
                        ne.MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                        {
                            {
                                Enums.MeasurePointType.LogicInput,
                                new List<float> {Convert.ToSingle(inputState != 0)}
                            },
                        };

                        result.Add(ne);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a 240-byte page. The header holds a start time, an interval in seconds and two
        /// measure point types, and 8-byte pairs of samples for those two types follow it. The n-th
        /// pair, counting from zero, gets the start time plus n intervals.
        /// </summary>
        public static List<LogDataEntry> ParseFormat5Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT5)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    // The interval is whole seconds; an interval of 0 gives every entry the
                    // header's start time.
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());

                    Enums.MeasurePointType type1 = (Enums.MeasurePointType) memstr.ReadBYTE();
                    Enums.MeasurePointType type2 = (Enums.MeasurePointType) memstr.ReadBYTE();

                    while (memstr.Length - memstr.Position >= 8)
                    {
                        float val1 = float.NaN;
                        uint v1 = memstr.ReadUInt();
                        // 0xFFFFFFFF and 0xFFFFFFFE stay NaN. Any other word is taken as the raw
                        // bits of a float, so 0x3F800000 becomes 1.0.
                        if (v1 != 0xFFFFFFFF && v1 != 0xFFFFFFFE)
                        {
                            val1 = BitConverter.ToSingle(BitConverter.GetBytes(v1), 0);
                        }

                        float val2 = float.NaN;
                        uint v2 = memstr.ReadUInt();
                        if (v2 != 0xFFFFFFFF && v2 != 0xFFFFFFFE)
                        {
                            val2 = BitConverter.ToSingle(BitConverter.GetBytes(v2), 0);
                        }

                        // Only a pair in which both words are 0xFFFFFFFF ends the page; a single
                        // 0xFFFFFFFF still produces an entry, with NaN for that value.
                        if (v1 == 0xFFFFFFFF && v2 == 0xFFFFFFFF)
                        {
                            break;
                        }

                        // If both header types are equal, ValuesToDictionary puts both values
                        // under that one key.
                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = ValuesToDictionary(
                                TypeValue.Create(type1, val1),
                                TypeValue.Create(type2, val2)
                            ),
                        });

                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a 26-byte page of temperature samples after a start-time and interval header.
        /// Each ushort is offset by 32767 and scaled by 1/100, so 34767 gives 20.00 and 30767 gives
        /// -20.00. 0xFFFE gives NaN and 0xFFFF ends the page.
        /// </summary>
        public static List<LogDataEntry> ParseFormat7Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT7)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());
                    
                    while (memstr.Length - memstr.Position >= 2)
                    {
                        float v1 = float.NaN;
                        ushort a = memstr.ReadUShort();
                        if (a != ushort.MaxValue - 1)
                        {
                            // a - 32767 is computed as an int, so words below 32767 give negative
                            // temperatures instead of wrapping around.
                            v1 = ((a - 32767)/100f);
                        }

                        // The end check runs after the value is computed, but the 0xFFFF word
                        // still produces no entry.
                        if (a == ushort.MaxValue)
                        {
                            break;
                        }

                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                            {
                                {
                                    Enums.MeasurePointType.Temp,
                                    new List<float> {v1}
                                },
                            },
                        });


                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a 240-byte page of 5-byte records, each a uint timestamp converted by
        /// DateTimeExtensions.FromUInt followed by a state byte. Bits 0 and 1 of the state become
        /// two LogicInput values of 1 or 0, in that order, so state 0x02 gives [0, 1]. Every record
        /// carries its own time, so no interval is used.
        /// </summary>
        public static List<LogDataEntry> ParseFormat8Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT8)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    while (memstr.Length - memstr.Position >= 5)
                    {
                        uint timestamp = memstr.ReadUInt();
                        byte state = memstr.ReadBYTE();

                        DateTime time = DateTimeExtensions.FromUInt(timestamp);

                        var input0State = (state & 0x01) != 0;
                        var input1State = (state & 0x02) != 0;

                        // A timestamp of 0xFFFFFFFF or a state byte of 0xFF ends the page. The
                        // conversion and bit tests run before these checks, so FromUInt is also
                        // called with the end marker.
                        if (timestamp == 0xffffffff)
                        {
                            break;
                        }

                        if (state == 0xff)
                        {
                            break;
                        }

                        /* analyze entry */
                        LogDataEntry ne = new LogDataEntry();
                        ne.Timestamp = time;
                        ne.MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                        {
                            {
                                Enums.MeasurePointType.LogicInput,
                                new List<float> {Convert.ToSingle(input0State), Convert.ToSingle(input1State)}.ToList()
                            },
                        };

                        result.Add(ne);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same layout as format 7, but each ushort is humidity divided by 100 with no offset, so
        /// 4550 gives 45.50. 0xFFFE gives NaN and 0xFFFF ends the page.
        /// </summary>
        public static List<LogDataEntry> ParseFormat9Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT9)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());

                    while (memstr.Length - memstr.Position >= 2)
                    {
                        float v1 = float.NaN;
                        ushort a = memstr.ReadUShort();
                        if (a != ushort.MaxValue - 1)
                        {
                            v1 = (a/100f);
                        }

                        if (a == ushort.MaxValue)
                        {
                            break;
                        }

                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                            {
                                {
                                    Enums.MeasurePointType.Humi,
                                    new List<float> {v1}
                                },
                            },
                        });


                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a 56-byte page whose header adds a low and a high range value after the start
        /// time and interval. CalcFormat10Value scales each ushort sample into that range, and the
        /// result is stored as an Adc value. 0xFFFE gives NaN and 0xFFFF ends the page.
        /// </summary>
        public static List<LogDataEntry> ParseFormat10Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT10)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());
                    float rangeLow = memstr.ReadFloat();
                    float rangeHigh = memstr.ReadFloat();
                    
                    while (memstr.Length - memstr.Position >= 2)
                    {
                        float v1 = float.NaN;
                        ushort a = memstr.ReadUShort();
                        if (a != ushort.MaxValue - 1)
                        {
                            v1 = CalcFormat10Value(a, rangeLow, rangeHigh);
                        }

                        if (a == ushort.MaxValue)
                        {
                            break;
                        }

                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                            {
                                {
                                    Enums.MeasurePointType.Adc,
                                    new List<float> {v1}
                                },
                            },
                        });

                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes a 54-byte page of 4-byte records, each holding two ushorts with the same offset
        /// and scale as format 7. The first goes to HumidAbs and the second to Temp, so 33767 and
        /// 35267 give 10.00 and 25.00.
        /// </summary>
        public static List<LogDataEntry> ParseFormat11Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT11)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());

                    while (memstr.Length - memstr.Position >= 4)
                    {
                        float v1 = float.NaN;
                        ushort a = memstr.ReadUShort();
                        if (a != ushort.MaxValue - 1)
                        {
                            v1 = (a - 32767)/100f;
                        }

                        float v2 = float.NaN;
                        ushort b = memstr.ReadUShort();
                        if (b != ushort.MaxValue - 1)
                        {
                            v2 = (b - 32767)/100f;
                        }

                        // If either word is 0xFFFF the page ends, even when the other word holds a
                        // valid value.
                        if (a == ushort.MaxValue)
                        {
                            break;
                        }

                        if (b == ushort.MaxValue)
                        {
                            break;
                        }

                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                            {
                                {
                                    Enums.MeasurePointType.HumidAbs,
                                    new List<float> {v1}
                                },
                                {
                                    Enums.MeasurePointType.Temp,
                                    new List<float> {v2}
                                },
                            },
                        });

                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same layout as format 9, but scaled by 1/10, so a Humi word of 455 gives 45.5.
        /// </summary>
        public static List<LogDataEntry> ParseFormat12Page(byte[] data)
        {
            List<LogDataEntry> result = new List<LogDataEntry>();

            if (data.Length == PAGESIZE_FORMAT12)
            {
                using (MemoryStream memstr = new MemoryStream(data))
                {
                    DateTime time = memstr.ReadDateTime();
                    TimeSpan interval = TimeSpan.FromSeconds(memstr.ReadUShort());

                    while (memstr.Length - memstr.Position >= 2)
                    {
                        float v1 = float.NaN;
                        ushort a = memstr.ReadUShort();
                        if (a != ushort.MaxValue - 1)
                        {
                            v1 = (a/10f);
                        }

                        if (a == ushort.MaxValue)
                        {
                            break;
                        }

                        result.Add(new LogDataEntry
                        {
                            Timestamp = time,
                            MeasureValues = new Dictionary<Enums.MeasurePointType, List<float>>
                            {
                                {
                                    Enums.MeasurePointType.Humi,
                                    new List<float> {v1}
                                },
                            },
                        });


                        time += interval;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the format number from data[0], splits the remaining bytes into pages of that
        /// format's size, parses each page and joins the results in page order. Example: format 7
        /// with 53 bytes gives 52 payload bytes, which is two 26-byte pages. A one-byte array
        /// passes the length check and returns an empty list. An empty array throws at data[0].
        /// </summary>
        public static List<LogDataEntry> AutoParseRfLogData(byte[] data)
        {
            // check first byte for format
            byte format = data[0];

            // find length for format
            int len = FindPageLength(format);

            // len > 0 rejects the -1 that FindPageLength returns for an unknown format. A payload
            // that is not a whole number of pages also leads to the null return.
            if (len > 0 && (data.Length - 1)%len == 0)
            {
                // find parse function for format
                var func = FindPageParseFunc(format);

                if (func != null)
                {
                    var resultList = new List<LogDataEntry>();
                    // go through all pages and parse into Log Data entries
                    for (int i = 0; i < (data.Length - 1)/len; i++)
                    {
                        // Each page is copied from offset i*len + 1 because byte 0 is the format
                        // byte, not page data.
                        byte[] newdatapage = new byte[len];
                        Array.Copy(data, i*len + 1, newdatapage, 0, len);

                        var list = func(newdatapage);
                        resultList.AddRange(list);
                    }

                    return resultList;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up a static field named PAGESIZE_FORMAT plus the decimal format number, and
        /// returns -1 when no field has that name. For example, format 10 finds PAGESIZE_FORMAT10
        /// and returns 56. The value of the matched field is unboxed as an int.
        /// </summary>
        public static int FindPageLength(byte format)
        {
            // find variable
            var parserType = typeof (LogDataParser);

            // look for var public static readonly int PAGESIZE_FORMAT{i}

            var members = parserType.GetRuntimeFields();

            string lengthFieldName = $"PAGESIZE_FORMAT{format}";
            var foundField = members.Where(f => f.Name.Equals(lengthFieldName)).FirstOrDefault();

            if (foundField != null)
            {
                int len = (int) foundField.GetValue(null);
                return len;
            }

            return -1;
        }

        /// <summary>
        /// Looks up the method named ParseFormat plus the format number plus Page, for example
        /// ParseFormat7Page for format 7. It wraps that method in a delegate that calls it through
        /// reflection, with the page as the only argument.
        /// </summary>
        public static Func<byte[], List<LogDataEntry>> FindPageParseFunc(byte format)
        {
            // find method
            var parserType = typeof(LogDataParser);

            // look for method public static List<LogDataEntry> ParseFormat{i}Page
            var members = parserType.GetRuntimeMethods();

            string parseFunctionName = $"ParseFormat{format}Page";
            var parseFunction = members.Where(f => f.Name.Equals(parseFunctionName)).FirstOrDefault();

            if (parseFunction != null)
            {
                Func<byte[], List<LogDataEntry>> func = (d) =>
                {
                    // The target is null because the parse methods are static; the object result
                    // is cast back to the list type.
                    List<LogDataEntry> lentlist = (List < LogDataEntry>)parseFunction.Invoke(null, new object[] {d});
                    return lentlist;
                };

                return func;
            }
            else
            {
                return ParseFormat10Page;
            }
        }

        /// <summary>
        /// Wherever a step is longer than the step before it, the method inserts two
        /// PositiveInfinity markers one tick after the previous entry and one tick before the
        /// current one. The markers copy the current entry's keys and value counts.
        /// </summary>
        public static List<LogDataEntry> CheckIntervallAddHoles(List<LogDataEntry> allEnts)
        {
            List<LogDataEntry> specialList = new List<LogDataEntry>();

            // old starts at DateTime.MinValue, and the first pass derives dif from it. The i > 1
            // test keeps both starting values out of the comparison.
            var old = DateTime.MinValue;
            var dif = TimeSpan.Zero;

            for (int i = 0; i < allEnts.Count; i++)
            {
                var c = allEnts[i];

                // dif still holds the interval between the two entries before c, so a longer
                // step to c is a hole. The first two entries never get markers.
                if (i > 1 && old.Add(dif) < c.Timestamp)
                {
                    // Example with entries at 0, 10, 20 and 40 s: at 20 s the expected time of 10
                    // + 10 is not earlier, so nothing is added. At 40 s the expected 30 s is
                    // earlier, so markers go at 20 s plus one tick and 40 s minus one tick.
                    DateTime n1 = old.AddTicks(1);
                    DateTime n2 = c.Timestamp.AddTicks(-1);

                    LogDataEntry nle1 = new LogDataEntry
                    {
                        Timestamp = n1,
                        MeasureValues =
                            c.MeasureValues.ToDictionary(v => v.Key, v => v.Value.Select(x => float.PositiveInfinity).ToList()),
                    };

                    LogDataEntry nle2 = new LogDataEntry
                    {
                        Timestamp = n2,
                        MeasureValues =
                            c.MeasureValues.ToDictionary(v => v.Key, v => v.Value.Select(x => float.PositiveInfinity).ToList()),
                    };

                    specialList.Add(nle1);
                    specialList.Add(nle2);
                }

                specialList.Add(c);
                // dif becomes the step just taken, so after a gap the next check expects the
                // longer step. With 0, 10, 20, 40 and 50 s, no markers come before 50 because 40 +
                // 20 is later than 50.
                dif = c.Timestamp - old;
                old = c.Timestamp;
            }

            return specialList;
        }

        /// <summary>
        /// Maps val linearly as val / 65533 times the span, plus rangeLow. With a range of 0 to
        /// 100, a val of 0 gives 0 and 65533 gives 100. If FloatExtensions.nDef flags either bound,
        /// the result is NaN.
        /// </summary>
        public static float CalcFormat10Value(ushort val, float rangeLow, float rangeHigh)
        {
            if (FloatExtensions.nDef(rangeLow) || FloatExtensions.nDef(rangeHigh))
            {
                return float.NaN;
            }

            var range = rangeHigh - rangeLow;

            return (val/65533f*range) + rangeLow;
        }

        /// <summary>
        /// Groups the values by type, keeping argument order within each group. Two values of one
        /// type therefore become one key with a two-element list, rather than a duplicate key that
        /// ToDictionary would throw on.
        /// </summary>
        private static Dictionary<Enums.MeasurePointType, List<float>> ValuesToDictionary(params TypeValue[] values)
        {
            return
                values.GroupBy(v => v.Type).ToDictionary(g => g.Key, g => g.Select(e => e.Value).ToList());
        }
    }
}

/*
 * Splits one raw event-log page into 14-byte records and turns each into an EventDataEntry of the
 * subclass matching its type code. Records are read in order, and the list keeps that order. A
 * tail shorter than 14 bytes is ignored. A record whose timestamp is all ones ends parsing, and
 * any bytes after it in the page are dropped. An empty array yields an empty list. For example, 30
 * bytes give at most two records, and the last 2 bytes are never read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using galsaVex.Enums;

namespace galsaVex.Driver.Event
{
    public static class EventDataParser
    {
        public static List<EventDataEntry> ParseLanLoggerFormatEventData(byte[] data)
        {
            List<EventDataEntry> ret = new List<EventDataEntry>();

            // Event-data entries alway have 14 bytes length
            //   4 Bytes timestamp
            //   2 Bytes Eventtype
            //   4 Bytes params 1
            //   4 Bytes params 2

            using (MemoryStream ms = new MemoryStream(data))
            {
                // read until there are no full 14 bytes available
                while (ms.Length - ms.Position >= 14)
                {
                    uint timestampDateTimeUintBytes = ms.ReadUInt();
                    ushort evType = ms.ReadUShort();
                    uint param1 = ms.ReadUInt();
                    uint param2 = ms.ReadUInt();

                    // Timestamp 0xFFFFFFFF is leading to invalid value
                    if (timestampDateTimeUintBytes == 0xFFFFFFFF)
                    {
                        // event data is at end in firmware, expect finish here !
                        break;
                    }
                    // The uint is turned back into its BitConverter bytes because FromUIntBytes
                    // takes a byte array; InfoSync and InfoLogDataRead decode their parameters the
                    // same way.
                    DateTime timestamp = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes(timestampDateTimeUintBytes));
                    // The cast accepts any ushort, so codes with no named EventDataType still
                    // reach the switch and land in default.
                    EventDataType et = (EventDataType)evType;

                    // create objects depending on the type
                    EventDataEntry item = null;
                    switch (et)
                    {
                        case EventDataType.Error_Reset:
                            item = new ErrorResetEventDataEntry();
                            break;

                        case EventDataType.Error_NoProbe:
                            item = new ErrorNoProbeEventDataEntry();
                            break;

                        case EventDataType.Error_DHCPConflict:
                            item = new ErrorDHCPConflictEventDataEntry();
                            break;

                        case EventDataType.Warning_ChangedProbe:
                            item = new WarningProbeChangedEventDataEntry();
                            break;

                        case EventDataType.Info_Sync:
                            item = new InfoSyncEventDataEntry();
                            break;

                        case EventDataType.Info_Interval:
                            item = new InfoIntervalEventDataEntry();
                            break;

                        case EventDataType.Info_Readout:
                            item = new InfoLogDataReadEventDataEntry();
                            break;

                        case EventDataType.Info_ExtSupply:
                            item = new InfoExtSupplyEventDataEntry();
                            break;

                        case EventDataType.Info_CalibrationMode:
                            item = new InfoCalibrationModeEventDataEntry();
                            break;

                        // Unknown codes still produce a plain EventDataEntry, so no record is
                        // lost; only its parameter text is empty.
                        default:
                            item = new EventDataEntry();
                            break;
                    }

                    // The shared fields are set after construction, so subclasses need no
                    // constructor arguments and differ only in how they format the parameters.
                    item.Timestamp = timestamp;
                    item.Type = et;
                    item.Param1 = param1;
                    item.Param2 = param2;

                    ret.Add(item);
                }
            }

            return ret;
        }
    }
}

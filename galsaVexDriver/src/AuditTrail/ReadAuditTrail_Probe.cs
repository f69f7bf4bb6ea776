/*
 * Reads one page of the device audit trail over Modbus. SerializeReadParameter sends the page
 * number, and DeserializeReadAnswer turns the reply bytes into typed entries stored in Events.
 * Each entry in the reply is a timestamp word, a type code, a length byte and that many data
 * bytes. Parsing stops at a timestamp of uint.MaxValue, or when fewer than 7 bytes remain. Known
 * types get a subclass that formats the data, some with Param1 or Param2 filled in; unknown types
 * become plain entries that keep their raw bytes.
 */
using galsaVex.Driver.AuditTrailData;

namespace galsaVex.Driver.AuditTrail
{
    [ClassNiceName("Auditrail (Read)")]
	[ModbusReadCmd(ModBusCommand.ReadAuditTrail)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    public class ReadAuditTrail_Probe : IDeserializeReadAnswer, ISerializeReadParameter
    {
        /// <summary>
        /// Replaced with a new list on each DeserializeReadAnswer call, and null until the first
        /// answer is parsed.
        /// </summary>
        public List<AuditTrailDataEntry> Events { get; set; }

        /// <summary>
        /// Set this before SerializeReadParameter, because the request consists only of this byte.
        /// </summary>
        public byte Page { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                // ParseEvents works on a copy of the reply bytes taken from the stream.
                var streamData = ms.ToArray();
                ParseEvents(streamData);
            }
        }

        public byte[] SerializeReadParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(Page);
                return ms.ToArray();
            }

        }

        private void ParseEvents(byte[] eventBytes)
        {
            var events = new List<AuditTrailDataEntry>();

            using (var ms = new MemoryStream(eventBytes))
            {               
                // 7 is 4 timestamp bytes, 2 type bytes and 1 length byte, the size of an entry
                // with no data; a trailing fragment shorter than that is skipped.
                while (ms.Length - ms.Position >= 7) // only if minimum possible entry length is available
                {
                    AuditTrailDataEntry res = null;

                    var dt = ms.ReadUInt();
                    // A timestamp of uint.MaxValue ends the page, and any bytes after it are not
                    // parsed.
                    if (dt == uint.MaxValue)
                    {
                        break;
                    }

                    // The raw value is turned back into machine-order bytes so FromUIntBytes can
                    // build the DateTime.
                    var timestamp = DateTimeExtensions.FromUIntBytes(BitConverter.GetBytes((uint)dt));

                    var type = (AuditTrailType)ms.ReadUShort();
                    var dataByteLength = ms.ReadBYTE();
                    // The length byte allows 0 to 255 data bytes; for example, a length of 8 makes
                    // the entry 7 + 8 = 15 bytes long.
                    var data = new byte[dataByteLength];

                    if (dataByteLength > 0)
                    {
                        for(int i = 0; i < dataByteLength; i++)
                            data[i] = ms.ReadBYTE();
                    }

                    // Error_Reset and Error_HW_Reset_STM map to the same entry class. Parameter
                    // fields are read with BitConverter in machine byte order; for example,
                    // Info_Sync takes Param1 from data bytes 0 to 3 and Param2 from bytes 4 to 7.
                    switch (type)
                    {
                        case AuditTrailType.Error_Reset:
                            res = new ErrorResetAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Error_WatchdogTimeout:
                            res = new ErrorWatchdogTimeoutAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Error_NoProbe:
                            res = new ErrorNoProbeAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Error_DHCPConflict:
                            res = new ErrorDHCPConflictAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Error_DefaultPropertiesLoaded:
                            res = new ErrorDefaultPropertiesLoadedAuditTrailDataEntry();
                            res.Param1 = data[0];
                            break;
                        case AuditTrailType.Error_HW_Reset_STM:
                            res = new ErrorResetAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Warning_ChangedProbe:
                            res = new WarningProbeChangedAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Warning_FactoryProperties:
                            res = new WarningFactoryDataSavedAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Warning_FirmwareUpdate:
                            res = new WarningFirmwareUpdateAuditTrailDataEntry();
                            break;
                        case AuditTrailType.Warning_ChangePasswordProtection:
                            res = new WarningChangePasswordAuditTrailDataEntry();
                            res.Param1 = data[0];
                            break;
                        case AuditTrailType.Info_Sync:
                            res = new InfoSyncAuditTrailDataEntry();
                            res.Param1 = BitConverter.ToUInt32(data, 0);
                            res.Param2 = BitConverter.ToUInt32(data, 4);
                            break;
                        case AuditTrailType.Info_Interval:
                            res = new InfoIntervalAuditTrailDataEntry();
                            res.Param1 = BitConverter.ToUInt16(data, 0);
                            break;
                        case AuditTrailType.Info_Readout:
                            res = new InfoLogDataReadAuditTrailDataEntry();
                            res.Param1 = BitConverter.ToUInt32(data, 0);
                            res.Param2 = BitConverter.ToUInt32(data, 4);
                            break;
                        case AuditTrailType.Info_ExtSupply:
                            res = new InfoExtSupplyAuditTrailDataEntry();
                            res.Param1 = data[0];
                            break;
                        case AuditTrailType.Info_CalibrationMode:
                            res = new InfoCalibrationModeAuditTrailDataEntry();
                            res.Param1 = data[0];
                            break;
                        // An unrecognised type code still yields an entry with its raw data, and
                        // its FormatParameter is empty.
                        default:
                            res = new AuditTrailDataEntry();
                            break;
                    }

                    // These are set after the switch so every branch, including the default, gets
                    // the timestamp, type and raw data.
                    res.Timestamp = timestamp;
                    res.Type = type;
                    res.Data = data;
                    events.Add(res);
                }
            }

            // Events is assigned only after the whole page parses, so an exception partway through
            // leaves the previous list in place.
            this.Events = events;
        }

    }

}

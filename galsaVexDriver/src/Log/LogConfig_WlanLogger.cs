/*
 * Holds a logger's log configuration as it is read and written with the Modbus commands and
 * firmware IDs named in the class attributes. DeserializeReadAnswer fills every property from a
 * read answer. This includes status values such as memory use and the first and last entry, which
 * have only getters and are set nowhere else in this class. SerializeWriteParameter sends back
 * only the settable configuration, in the same order as the first eight fields of the read answer.
 * Both methods depend on that shared field order, so a change to the layout must be made in both.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Driver.Log;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log
{
    [ModbusReadCmd(ModBusCommand.ReadLogConfig)]
    [ModbusWriteCmd(ModBusCommand.WriteLogConfig)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class LogConfig_WlanLogger : LogConfigData_WlanLogger, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        /// <summary>
        /// Backing fields for status values reported by the device; they keep their default values
        /// until DeserializeReadAnswer has run.
        /// </summary>
        private OperationMode _OperationMode;

        private bool _LoggingStarted;

        private byte _DeviceType;

        private ushort _FirmwareId;

        private ushort _FwVersion;

        private DateTime _FirstEntry;

        private DateTime _LastEntry;

        private int _UsedMemory;

        private int _TotalMemory;

        public override byte Version { get; set; }

        public override LogStoreMode StoreMode { get; set; }

        public override DateTime Timestamp { get; set; }

        public override ushort Interval { get; set; }

        public override LogStartIndicator StartIndicator { get; set; }

        public override bool KeyPressDisabled { get; set; }

        public override DateTime StartTime { get; set; }

        public override DateTime StopTime { get; set; }

        public override OperationMode OperationMode
        {
            get { return _OperationMode; }
        }

        public override bool LoggingStarted
        {
            get { return _LoggingStarted; }
        }

        public override byte DeviceType
        {
            get { return _DeviceType; }
        }

        public override ushort FirmwareId
        {
            get { return _FirmwareId; }
        }

        public override ushort FwVersion
        {
            get { return _FwVersion; }
        }

        public override DateTime FirstEntry
        {
            get { return _FirstEntry; }
        }

        public override DateTime LastEntry
        {
            get { return _LastEntry; }
        }

        public override int UsedMemory
        {
            get { return _UsedMemory; }
        }

        public override int TotalMemory
        {
            get { return _TotalMemory; }
        }

        /// <summary>
        /// Reads fields strictly in wire order with the MemoryStream extension readers, and each
        /// read advances the stream. Inserting, removing or reordering one line therefore shifts
        /// every later field. Enum values are cast from a byte with no range check.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream memstr = new MemoryStream(data))
            {
                Version = memstr.ReadBYTE();
                StoreMode = (LogStoreMode) memstr.ReadBYTE();
                Timestamp = memstr.ReadDateTime();
                Interval = memstr.ReadUShort();
                StartIndicator = (LogStartIndicator) memstr.ReadBYTE();
                KeyPressDisabled = memstr.ReadBool();
                StartTime = memstr.ReadDateTime();
                StopTime = memstr.ReadDateTime();
                _OperationMode = (OperationMode) memstr.ReadBYTE();
                _LoggingStarted = memstr.ReadBool();
                _DeviceType = memstr.ReadBYTE();
                _FirmwareId = memstr.ReadUShort();
                _FwVersion = memstr.ReadUShort();
                _FirstEntry = memstr.ReadDateTime();
                _LastEntry = memstr.ReadDateTime();
                _UsedMemory = memstr.ReadInt();
                _TotalMemory = memstr.ReadInt();
            }
        }

        /// <summary>
        /// Writes the settable configuration in the order the read answer uses for its first eight
        /// fields; the status fields after StopTime are not sent.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream memstr = new MemoryStream())
            {
                memstr.Write(Version);
                memstr.Write((byte) StoreMode);
                // The current UTC time is sent instead of the Timestamp property, so a Timestamp
                // read earlier or assigned by a caller is never written back.
                memstr.Write(DateTime.UtcNow);
                memstr.Write(Interval);
                memstr.Write((byte) StartIndicator);
                memstr.Write(KeyPressDisabled);
                memstr.Write(StartTime);
                memstr.Write(StopTime);

                return memstr.ToArray();
            }
        }
    }
}

/*
 * Holds an NTC curve as a name plus up to 100 resistor/temperature pairs, and converts it to and
 * from the Wifi logger's fixed-size read and write payloads. Reading fills Entries from float
 * pairs, and writing pads the table to 100 pairs with NaN. CleanSortEntries runs on both paths,
 * drops NaN pairs and sorts by falling resistance, so padding never survives a round trip.
 */
using System;
using System.IO;
using System.Linq;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.SensorData
{
    [ClassNiceName("Ntc Curve Sensor Data")]
    public abstract class NtcCurveSensorData : INtcCurveSensorData
    {
        public abstract byte Index { get; set; }
        public abstract string Name { get; set; }
        public abstract NtcCurveSensorDataEntry[] Entries { get; set; }
    }

    public class NtcCurveSensorDataEntry
    {
        public float ResistorValue { get; set; }
        public float TemperatureValue { get; set; }
    }

    [ModbusReadCmd(ModBusCommand.ReadNtcCurveSensorData)]
    [ModbusWriteCmd(ModBusCommand.WriteNtcCurveSensorData)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.WifiLogger, 1)]
    public class NtcCurveSensorData_WifiLogger : NtcCurveSensorData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        private string _name;
        public override byte Index { get; set; }
        public override string Name
        {
            get => _name;
            // Null stays null, and longer names are cut to their first 20 characters; a
            // 25-character name keeps characters 0 to 19.
            set => _name = value?.Substring(0, Math.Min(20, value.Length));
        }

        private NtcCurveSensorDataEntry[] _entries;
        public override NtcCurveSensorDataEntry[] Entries
        {
            get => _entries;
            // Every assignment keeps at most the first 100 entries, and null stays null.
            set => _entries = value?.Take(100).ToArray();
        }

        public byte[] SerializeReadParameter()
        {
            using var ms = new MemoryStream();
            ms.Write(Index);
            return ms.ToArray();
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using var ms = new MemoryStream(data);
            Index = ms.ReadBYTE();
            Name = ms.ReadString(20);
            var entries = new System.Collections.Generic.List<NtcCurveSensorDataEntry>();
            // One entry needs 8 bytes for its two floats, so a trailing partial entry is ignored,
            // and reading stops after 100 entries.
            while (ms.Length - ms.Position >= 8 && entries.Count < 100)
            {
                entries.Add(new NtcCurveSensorDataEntry { ResistorValue = ms.ReadFloat(), TemperatureValue = ms.ReadFloat() });
            }
            Entries = entries.ToArray();

            CleanSortEntries();
        }

        public byte[] SerializeWriteParameter()
        {
            // Entries must be non-null here; cleaning first removes NaN pairs and sorts the table
            // before it is sent.
            CleanSortEntries();

            using var ms = new MemoryStream();
            ms.Write(Index);
            // A null name goes out as an empty string in the 20-character field.
            ms.Write(Name ?? string.Empty, 20);
            foreach (var entry in Entries)
            {
                ms.Write(entry.ResistorValue);
                ms.Write(entry.TemperatureValue);
            }
            // With 3 valid entries, 97 NaN pairs follow, so the table always spans 100 entries.
            for (var i = 0; i < 100 - Entries.Length; i++)
            {
                ms.Write(float.NaN);
                ms.Write(float.NaN);
            }

            return ms.ToArray();
        }

        private void CleanSortEntries()
        {
            // An entry is dropped when either value is NaN, and the rest are ordered by
            // ResistorValue from largest to smallest: resistances 1000, NaN, 10000 become 10000,
            // 1000.
            Entries = Entries.Where(e => !(float.IsNaN(e.TemperatureValue) || float.IsNaN(e.ResistorValue))).OrderByDescending(e => e.ResistorValue).ToArray();
        }
    }
}

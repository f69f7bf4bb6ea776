/*
 * Reads and writes one stored Wi-Fi connection entry of a Wi-Fi logger, chosen by Index. A read
 * sends only the index byte and decodes the reply as index, SSID, password and last-used date. A
 * write sends the same four fields in the same order and widths.
 */
using System.ComponentModel;
using galsaVex.Interfaces;
using galsaVex.Attributes;

namespace galsaVex.Driver.WifiConfiguration
{
    /// <summary>
    /// Lets property grids expand the entry, while ToString gives the collapsed label.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ClassNiceName("Wifi connection")]
    public abstract class WifiConnectionData
    {
        public abstract byte Index { get; set; }

        public abstract String SSID { get; set; }
        public abstract String Password { get; set; }

        public abstract DateTime LastUsed { get; set; }

        public override string ToString()
        {
            // Null, empty and whitespace-only SSIDs all show the placeholder, so unused slots
            // stand out in a list.
            if (string.IsNullOrWhiteSpace(SSID))
                return "<empty SSID>";

            return SSID;
        }
    }

    [ModbusReadCmd(Enums.ModBusCommand.ReadWifiConnection)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteWifiConnection)]
#pragma warning disable CS0618 // Typ oder Element ist veraltet
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLoggerHCD)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
    public class WifiConnectionData_WifiLogger : WifiConnectionData, ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public override byte Index { get; set; }

        public override string SSID { get; set; }

        public override string Password { get; set; }

        public override DateTime LastUsed { get; set; }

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
            // The SSID and password are fixed-width fields of 32 and 63. These widths must match
            // the ones in SerializeWriteParameter, or LastUsed is read from the wrong offset.
            SSID = ms.ReadString(32);
            Password = ms.ReadString(63);
            LastUsed = ms.ReadDateTime();
        }

        public byte[] SerializeWriteParameter()
        {
            using var ms = new MemoryStream();

            ms.Write(Index);
            // Null strings are written as empty, so the fixed-width field is still emitted and
            // LastUsed stays at its expected position.
            ms.Write(SSID ?? String.Empty, 32);
            ms.Write(Password ?? String.Empty, 63);
            ms.Write(LastUsed);

            return ms.ToArray();
        }
    }
}

// Stand-in for a measuring instrument (probe, clip, LAN or Wi-Fi logger), which these machines
// lack. It is written from what the driver sends and reads (PellaRa.cs and the data classes): a
// memory of answers and a flat EEPROM seeded from a profile file, which write commands change.
namespace DeviceStandIn;

public class Instrument
{
    public const byte CommandUnknown = 1;
    public const byte ParameterError = 2;
    public const byte WriteProtected = 3;

    const byte ReadEeprom = 0x41, WriteEeprom = 0x42;
    const byte WriteLogConfig = 0x3A;
    const byte WriteProtection = 0x44;
    const byte ReadCalibration = 0x45, WriteCalibration = 0x46;
    const byte SetPassword = 0x49, ResetPassword = 0x4A;
    const byte PasswordOk = 85, PasswordNotOk = 170;

    /// <summary>
    /// Write commands and the read command whose answer they replace.
    /// </summary>
    static readonly Dictionary<byte, byte> ReadOfWrite = new Dictionary<byte, byte>
    {
        { 0x04, 0x03 }, // properties
        { 0x0A, 0x09 }, // factory data
        { 0x0C, 0x0B }, // measurement definition
        { 0x3A, 0x39 }, // log configuration
        { 0x67, 0x65 }, // network settings, answered by the discovery scan
    };

    /// <summary>
    /// Write commands whose payload starts with a key (an index) and the read command that
    /// answers it for that key.
    /// </summary>
    static readonly Dictionary<byte, byte> KeyedReadOfWrite = new Dictionary<byte, byte>
    {
        { 0x74, 0x73 }, // Wi-Fi connection by index
        { 0x76, 0x75 }, // NTC sensor curve by index
    };

    /// <summary>
    /// Answers by "XX" (command) or "XX:YY" (command and first parameter byte).
    /// </summary>
    readonly Dictionary<string, byte[]> _Answers = new Dictionary<string, byte[]>();
    /// <summary>
    /// Read commands whose answer is a region of the EEPROM: address and length.
    /// </summary>
    readonly Dictionary<byte, (int Address, int Length, bool Clip)> _Views = new Dictionary<byte, (int, int, bool)>();
    readonly object _Sync = new object();
    readonly byte[] _Calibration = new byte[10 * 20];

    /// <summary>
    /// The gateway's device management, where the profile names a gateway.
    /// </summary>
    public Gateway Gateway { get; private set; }

    public byte[] Eeprom { get; private set; } = new byte[0];
    public Logs Logs { get; } = new Logs();

    /// <summary>
    /// The adjustment state, where the profile names one.
    /// </summary>
    public Adjust Adjust { get; private set; }
    public bool IsWriteProtected { get; private set; }
    public string Password { get; private set; }

    /// <summary>
    /// The firmware update side, where the profile names one.
    /// </summary>
    public Firmware Firmware { get; private set; }

    /// <summary>
    /// Every command the instrument received, in order, with its data.
    /// </summary>
    public List<(byte Command, byte[] Data)> Received { get; } = new List<(byte, byte[])>();

    /// <summary>
    /// Profile lines: "XX bytes" (answer of command XX), "XX:YY bytes" (answer of XX for the
    /// parameter byte YY), "eeprom N" (size), "eeprom@A bytes" (EEPROM seed at decimal address A),
    /// "adjust N" (adjustments with up to N acquired points, see Adjust), "firmware style ..." and
    /// "log XX form ..." (see Firmware and Logs), "gateway F" (the gateway's device management, F its search results),
    /// "XX = eeprom@A N" (XX answers N EEPROM bytes from A; with "clip" after it, the clip's image
    /// of 4-byte aligned fields is answered packed). Lines of one key join; # starts a comment.
    /// </summary>
    public Instrument(string profileFile)
    {
        foreach (string raw in File.ReadAllLines(profileFile))
        {
            string[] tokens = raw.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0) continue;
            if (tokens[0] == "adjust")
                Adjust = new Adjust(int.Parse(tokens[1]));
            else if (tokens[0] == "firmware")
                Firmware = new Firmware(tokens);
            else if (tokens[0] == "log")
                Logs.Declare(tokens);
            else if (tokens[0] == "gateway")
                Gateway = new Gateway(Path.Combine(Path.GetDirectoryName(profileFile), tokens[1]));
            else if (tokens[0] == "eeprom")
                Eeprom = Enumerable.Repeat((byte)0xFF, int.Parse(tokens[1])).ToArray();
            else if (tokens[0].StartsWith("eeprom@"))
                Hex(tokens.Skip(1)).CopyTo(Eeprom, int.Parse(tokens[0].Substring(7)));
            else if (tokens.Length > 1 && tokens[1] == "=")
                _Views[Convert.ToByte(tokens[0], 16)] = (int.Parse(tokens[2].Substring(7)), int.Parse(tokens[3]), tokens.Length > 4);
            else
                _Answers[tokens[0]] = (_Answers.TryGetValue(tokens[0], out var have) ? have : new byte[0]).Concat(Hex(tokens.Skip(1))).ToArray();
        }
    }

    static byte[] Hex(IEnumerable<string> tokens) => tokens.Select(b => Convert.ToByte(b, 16)).ToArray();

    static string Key(byte command) => command.ToString("X2");

    static string Key(byte command, byte key) => command.ToString("X2") + ":" + key.ToString("X2");

    /// <summary>
    /// Answers one request: the answer data, or null with error set to the exception code.
    /// </summary>
    public byte[] Handle(byte command, byte[] data, out byte error)
    {
        lock (_Sync)
        {
            Received.Add((command, data));
            error = 0;
            byte[] answer = null;
            bool isWrite = ReadOfWrite.ContainsKey(command) || KeyedReadOfWrite.ContainsKey(command)
                || command == WriteEeprom || command == WriteCalibration;
            if (isWrite && IsWriteProtected)
                error = WriteProtected;
            else if (Firmware != null && Firmware.Handles(command))
                answer = Firmware.Handle(command, data);
            else if (Adjust != null && Adjust.Handles(command))
                answer = Adjust.Handle(command, data);
            else if (Logs.Handles(command))
                answer = Logs.Handle(command, data);
            else if (command == 0x61 && Gateway != null)
                answer = data.Length > 0 ? Gateway.Handle(data) : null;
            else if (command == WriteProtection && data.Length == 1)
            {
                IsWriteProtected = data[0] != 0;
                answer = new byte[0];
            }
            else if (command == ReadEeprom && Eeprom.Length > 0)
                answer = data.Length == 3 ? EepromRegion(BitConverter.ToUInt16(data, 1), data[0])?.ToArray() : null;
            else if (command == WriteEeprom && Eeprom.Length > 0)
            {
                if (data.Length > 2 && EepromRegion(BitConverter.ToUInt16(data, 0), data.Length - 2) != null)
                {
                    data.Skip(2).ToArray().CopyTo(Eeprom, BitConverter.ToUInt16(data, 0));
                    answer = new byte[0];
                }
            }
            else if (_Views.TryGetValue(command, out var view))
                answer = view.Clip ? PackClipImage(EepromRegion(view.Address, view.Length).Value) : EepromRegion(view.Address, view.Length)?.ToArray();
            else if (command == ReadCalibration && _Answers.ContainsKey(Key(ReadCalibration)))
                answer = new byte[] { 0 }.Concat(_Calibration).ToArray();
            else if (command == WriteCalibration && _Answers.ContainsKey(Key(ReadCalibration)))
            {
                if (data.Length == 22 && data[0] == 0 && data[1] < 10)
                {
                    Array.Copy(data, 2, _Calibration, data[1] * 20, 20);
                    answer = new byte[0];
                }
            }
            else if ((command == SetPassword || command == ResetPassword) && data.Length == 10 && _Answers.ContainsKey(Key(SetPassword)))
                answer = new[] { ChangePassword(command, System.Text.Encoding.UTF8.GetString(data).TrimEnd('\0')) };
            else if (ReadOfWrite.TryGetValue(command, out byte read) && _Answers.TryGetValue(Key(read), out byte[] old))
            {
                // network settings go to all devices that hear them; each takes only its own
                if (command == 0x67 && data.Length == old.Length && !data.Skip(1).Take(4).SequenceEqual(old.Skip(1).Take(4)))
                {
                    error = ParameterError;
                    return null;
                }
                // the log configuration's answer goes on with state that the write leaves alone;
                // the gateway's settings hold texts of any length
                if (data.Length == old.Length || (command == WriteLogConfig && data.Length < old.Length) || (command == 0x04 && Gateway != null))
                {
                    _Answers[Key(read)] = Gateway != null ? data : data.Concat(old.Skip(data.Length)).ToArray();
                    answer = new byte[0];
                }
            }
            else if (KeyedReadOfWrite.TryGetValue(command, out byte keyedRead) && data.Length > 0)
            {
                _Answers[Key(keyedRead, data[0])] = data;
                answer = new byte[0];
            }
            else if (data.Length > 0 && _Answers.TryGetValue(Key(command, data[0]), out byte[] keyed))
            {
                answer = keyed;
                // the test commands that clear the logged data and the event log
                if (command == 0x60 && data[0] == 0x04 && Logs.Handles(0x05)) Logs.Store(0x05).Clear();
                if (command == 0x60 && data[0] == 0x03 && Logs.Handles(0x50)) Logs.Store(0x50).Clear();
            }
            else if (_Answers.TryGetValue(Key(command), out byte[] plain))
                answer = plain;
            else if (KeyedReadOfWrite.ContainsValue(command))
                error = ParameterError;
            else
                error = CommandUnknown;
            if (answer == null && error == 0)
                error = ParameterError;
            return answer;
        }
    }

    /// <summary>
    /// The answer as a frame carries it: the data with the command echoed, or, for a refused
    /// request, the exception code with bit 0x80 set in the command.
    /// </summary>
    public byte[] Reply(ref byte command, byte[] data)
    {
        byte[] answer = Handle(command, data, out byte error);
        if (answer != null) return answer;
        command |= 0x80;
        return new[] { error };
    }

    /// <summary>
    /// The EEPROM bytes from address on, or null where they run past its end.
    /// </summary>
    ArraySegment<byte>? EepromRegion(int address, int length)
    {
        if (length <= 0 || address + length > Eeprom.Length) return null;
        return new ArraySegment<byte>(Eeprom, address, length);
    }

    /// <summary>
    /// The clip keeps its measurement definition with every header field and value type padded to
    /// 4 bytes; its answer packs the header fields to 2 bytes and each value to type, min, max.
    /// </summary>
    static byte[] PackClipImage(ArraySegment<byte> image)
    {
        var packed = new List<byte>();
        for (int i = 0; i < 16; i += 4)
            packed.AddRange(image.Slice(i, 2));
        for (int i = 16; i + 12 <= image.Count; i += 12)
        {
            packed.Add(image[i]);
            packed.AddRange(image.Slice(i + 4, 8));
        }
        return packed.ToArray();
    }

    /// <summary>
    /// Setting stores the password; resetting clears it when the password matches.
    /// </summary>
    byte ChangePassword(byte command, string password)
    {
        if (command == SetPassword)
        {
            Password = password;
            return PasswordOk;
        }
        if (Password != password) return PasswordNotOk;
        Password = null;
        return PasswordOk;
    }

    /// <summary>
    /// Modbus crc16: reflected polynomial 0xA001, start 0xFFFF.
    /// </summary>
    public static ushort Crc16(IEnumerable<byte> data)
    {
        ushort crc = 0xFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int i = 0; i < 8; i++)
                crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
        }
        return crc;
    }
}

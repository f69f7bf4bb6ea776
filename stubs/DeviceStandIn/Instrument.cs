// Stand-in for a measuring instrument (probe, clip or LAN logger), which these machines lack.
// It is written from what the driver sends and reads (PellaRa.cs and the data classes): a
// memory of answers seeded from a profile file, which write commands change.
namespace DeviceStandIn;

public class Instrument
{
    public const byte CommandUnknown = 1;
    public const byte ParameterError = 2;

    /// <summary>
    /// Write commands and the read command whose answer they replace.
    /// </summary>
    static readonly Dictionary<byte, byte> ReadOfWrite = new Dictionary<byte, byte>
    {
        { 0x04, 0x03 }, // properties
        { 0x0A, 0x09 }, // factory data
        { 0x0C, 0x0B }, // measurement definition
        { 0x3A, 0x39 }, // log configuration
    };

    const byte FirmwareUpdate = 0x12;

    readonly Dictionary<byte, byte[]> _Answers = new Dictionary<byte, byte[]>();
    readonly object _Sync = new object();
    List<byte> _Image;

    /// <summary>
    /// The firmware image that the last completed update wrote, CRC checked; null before.
    /// </summary>
    public byte[] FirmwareImage { get; private set; }

    /// <summary>
    /// Every command the instrument received, in order, with its data.
    /// </summary>
    public List<(byte Command, byte[] Data)> Received { get; } = new List<(byte, byte[])>();

    public Instrument(string profileFile)
    {
        foreach (string raw in File.ReadAllLines(profileFile))
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            byte[] bytes = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).ToArray();
            _Answers[bytes[0]] = (_Answers.TryGetValue(bytes[0], out var have) ? have : new byte[0]).Concat(bytes.Skip(1)).ToArray();
        }
    }

    /// <summary>
    /// Answers one request: the answer data, or null with error set to the exception code.
    /// </summary>
    public byte[] Handle(byte command, byte[] data, out byte error)
    {
        lock (_Sync)
        {
            Received.Add((command, data));
            error = 0;
            if (command == FirmwareUpdate && _Answers.ContainsKey(FirmwareUpdate))
            {
                byte[] result = UpdateFirmware(data);
                if (result == null) error = ParameterError;
                return result;
            }
            if (ReadOfWrite.TryGetValue(command, out byte read) && _Answers.TryGetValue(read, out byte[] old))
            {
                if (data.Length != old.Length)
                {
                    error = ParameterError;
                    return null;
                }
                _Answers[read] = data;
                return new byte[0];
            }
            if (_Answers.TryGetValue(command, out byte[] answer))
                return answer;
            error = CommandUnknown;
            return null;
        }
    }

    /// <summary>
    /// LAN device update: sub-command 1 answers the profile's status, firmware id, part length and
    /// part count; 2 takes one part or a count of blank (0xFF) parts and answers 1, or 0 for the
    /// last part; 3 takes the CRC16 of the image and answers 1 when it matches.
    /// </summary>
    byte[] UpdateFirmware(byte[] data)
    {
        byte[] init = _Answers[FirmwareUpdate];
        int partLength = BitConverter.ToUInt16(init, 3);
        int size = partLength * BitConverter.ToUInt16(init, 5);
        switch (data[0])
        {
            case 1:
                _Image = new List<byte>();
                return init;
            case 2 when _Image != null:
                if (data[1] == 1)
                    _Image.AddRange(Enumerable.Repeat((byte)0xFF, partLength * BitConverter.ToUInt16(data, 2)));
                else
                    _Image.AddRange(data.Skip(2));
                return new byte[] { (byte)(_Image.Count < size ? 1 : 0) };
            case 3 when _Image != null:
                bool ok = _Image.Count == size && Crc16(_Image) == BitConverter.ToUInt16(data, 1);
                if (ok) FirmwareImage = _Image.ToArray();
                return new byte[] { (byte)(ok ? 1 : 0) };
        }
        return null;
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

// The instrument stand-in's side of a firmware update, written from the driver's update classes:
// it takes the parts as each family sends them, acknowledges them as the classes expect, refuses
// what they check for, and keeps the image it ends up with.
namespace DeviceStandIn;

public class Firmware
{
    const byte Update = 0x12, ServiceInit = 0x19, ServiceData = 0x1A, ServiceEnd = 0x1B;
    const byte Ack = 0x79, Nack = 0x1F;
    const uint FlashStart = 0x08000000;

    /// <summary>
    /// lan: parts of a fixed length and count, CRC16 at the end; probe: pages erased and written by
    /// sub-command; bootloader: 0x12 hands the port to an STM32 style boot loader; wifi: parts up to
    /// an announced length; sag: deflated chunks by index; serviceclip: blocks with a CRC32 at the
    /// end.
    /// </summary>
    public enum Style { Lan, Probe, Bootloader, Wifi, Sag, ServiceClip }

    readonly Style _Style;
    readonly ushort _FirmwareId;
    readonly int _PartLength, _PartCount;
    List<byte> _Received;
    int _Expected;
    int _PartsSeen;
    bool _Updating;
    byte[] _Flash;

    /// <summary>
    /// The image the last completed update left, checked as the family checks it; null before.
    /// </summary>
    public byte[] Image { get; private set; }

    /// <summary>
    /// Set when the boot loader is to take over the connection after the current answer.
    /// </summary>
    public bool BootloaderRequested { get; set; }

    /// <summary>
    /// Profile line "firmware style firmware-id part-length part-count".
    /// </summary>
    public Firmware(string[] tokens)
    {
        _Style = Enum.Parse<Style>(tokens[1], true);
        _FirmwareId = Convert.ToUInt16(tokens[2], 16);
        _PartLength = int.Parse(tokens[3]);
        _PartCount = int.Parse(tokens[4]);
    }

    public bool Handles(byte command) => command == Update || (_Style == Style.ServiceClip && command is ServiceInit or ServiceData or ServiceEnd);

    byte[] Flash => _Flash ??= Enumerable.Repeat((byte)0xFF, _PartLength * _PartCount).ToArray();

    static byte[] Answer(bool ok) => new[] { (byte)(ok ? 1 : 0) };

    /// <summary>
    /// Answers one update request, or null for one that the device refuses.
    /// </summary>
    public byte[] Handle(byte command, byte[] data)
    {
        var r = new BinaryReader(new MemoryStream(data));
        switch (_Style)
        {
            case Style.Lan when data.Length > 0 && data[0] == 1:
                _Received = new List<byte>();
                return new byte[] { 1 }.Concat(BitConverter.GetBytes(_FirmwareId)).Concat(BitConverter.GetBytes((ushort)_PartLength)).Concat(BitConverter.GetBytes((ushort)_PartCount)).ToArray();
            case Style.Lan when _Received != null && data.Length > 1 && data[0] == 2:
                if (data[1] == 1)
                    _Received.AddRange(Enumerable.Repeat((byte)0xFF, _PartLength * BitConverter.ToUInt16(data, 2)));
                else
                    _Received.AddRange(data.Skip(2));
                return Answer(_Received.Count < _PartLength * _PartCount);
            case Style.Lan when _Received != null && data.Length == 3 && data[0] == 3:
                return Finish(_Received.Count == _PartLength * _PartCount && Instrument.Crc16(_Received) == BitConverter.ToUInt16(data, 1), _Received);

            case Style.Probe:
                return Probe(r, data);

            case Style.Bootloader when data.Length == 0:
                BootloaderRequested = true;
                return new byte[0];

            case Style.Wifi when data.Length == 5 && data[0] == 1:
                _Expected = (int)BitConverter.ToUInt32(data, 1);
                _Received = new List<byte>();
                return new byte[] { (byte)(_Expected <= _PartLength * _PartCount ? 1 : 0) }.Concat(BitConverter.GetBytes(_FirmwareId)).Concat(BitConverter.GetBytes((ushort)_PartLength)).ToArray();
            case Style.Wifi when _Received != null && data.Length > 1 && data[0] == 2 && data.Length - 1 <= _PartLength:
                _Received.AddRange(data.Skip(1));
                return Answer(_Received.Count < _Expected);
            case Style.Wifi when _Received != null && data.Length == 1 && data[0] == 3:
                return Finish(_Received.Count == _Expected, _Received);

            case Style.Sag when data.Length == 3 && data[0] == 1:
                _Expected = BitConverter.ToUInt16(data, 1);
                _Received = new List<byte>();
                _PartsSeen = 0;
                return Answer(_Expected > 0);
            case Style.Sag when _Received != null && data.Length > 3 && data[0] == 2:
                bool next = BitConverter.ToUInt16(data, 1) == _PartsSeen && _PartsSeen < _Expected;
                if (next)
                {
                    _Received.AddRange(data.Skip(3));
                    _PartsSeen++;
                }
                return Answer(next);
            case Style.Sag when _Received != null && data.Length == 1 && data[0] == 3:
                return Finish(_PartsSeen == _Expected, Gateway.Inflate(_Received.ToArray()));

            case Style.ServiceClip when command == ServiceInit:
                _Received = new List<byte>();
                // echoed firmware id, state 0 (ready), package size and count
                return new byte[] { data.FirstOrDefault(), 0 }.Concat(BitConverter.GetBytes((ushort)_PartLength)).Concat(BitConverter.GetBytes((ushort)_PartCount)).ToArray();
            case Style.ServiceClip when command == ServiceData && _Received != null && data.Length == 4 + _PartLength:
                // block count (up to the flash's), then this block's index
                _Expected = BitConverter.ToUInt16(data, 0);
                if (_Expected > _PartCount || BitConverter.ToUInt16(data, 2) != _Received.Count / _PartLength) return null;
                _Received.AddRange(data.Skip(4));
                return new byte[0];
            case Style.ServiceClip when command == ServiceEnd && _Received != null && data.Length == 4:
                bool done = _Received.Count == _PartLength * _Expected && Crc32(_Received) == BitConverter.ToUInt32(data, 0);
                if (done) Image = _Received.ToArray();
                // state Done (5) or CrcError (6) at byte 1
                return new byte[] { 0, (byte)(done ? 5 : 6) };
        }
        return null;
    }

    byte[] Finish(bool ok, IEnumerable<byte> image)
    {
        if (ok) Image = image.ToArray();
        _Received = null;
        return Answer(ok);
    }

    /// <summary>
    /// Probe boot loader: start (firmware id), baud rate, page erase (first, last), EEPROM erase,
    /// page write (address, length, data) to erased pages only, finish.
    /// </summary>
    byte[] Probe(BinaryReader r, byte[] data)
    {
        byte sub = r.ReadByte();
        if (sub == 1)
        {
            _Updating = r.ReadUInt16() == _FirmwareId;
            return _Updating ? new byte[0] : null;
        }
        if (!_Updating) return null;
        switch (sub)
        {
            case 2:
                return new byte[0];
            case 3:
                int first = r.ReadByte(), last = r.ReadByte();
                if (last >= _PartCount || first > last) return null;
                Array.Fill(Flash, (byte)0xFF, first * _PartLength, (last - first + 1) * _PartLength);
                return new byte[0];
            case 4:
                return new byte[0];
            case 5:
                int address = r.ReadInt32(), length = r.ReadUInt16();
                if (address + length > Flash.Length || data.Length != 7 + length || Flash.Skip(address).Take(length).Any(b => b != 0xFF)) return null;
                Array.Copy(data, 7, Flash, address, length);
                return new byte[0];
            case 6:
                _Updating = false;
                Image = Flash.ToArray();
                return new byte[0];
        }
        return null;
    }

    /// <summary>
    /// STM32 style boot loader on the raw connection: 0x7F, then commands with their complement,
    /// each answered ACK or NACK: extended erase, write memory to erased flash, go (which hands the
    /// connection back). Frames end in an XOR checksum.
    /// </summary>
    public void ServeBootloader(Stream stream)
    {
        BootloaderRequested = false;
        void Reply(bool ok) => stream.WriteByte(ok ? Ack : Nack);
        static bool Xor(byte[] frame) => frame.Aggregate((byte)0, (x, b) => (byte)(x ^ b)) == 0;
        if (RtuServer.ReadExactly(stream, 1)[0] != 0x7F) return;
        Reply(true);
        while (true)
        {
            byte[] cmd = RtuServer.ReadExactly(stream, 2);
            bool known = cmd[0] is 0x44 or 0x31 or 0x21 && (byte)~cmd[0] == cmd[1];
            Reply(known);
            if (!known) continue;
            switch (cmd[0])
            {
                case 0x44:
                {
                    byte[] head = RtuServer.ReadExactly(stream, 2);
                    int count = ((head[0] << 8) | head[1]) + 1;
                    byte[] rest = RtuServer.ReadExactly(stream, 2 * count + 1);
                    var pages = Enumerable.Range(0, count).Select(i => (rest[2 * i] << 8) | rest[2 * i + 1]).ToList();
                    bool ok = Xor(head.Concat(rest).ToArray()) && pages.All(p => p < _PartCount);
                    if (ok) pages.ForEach(p => Array.Fill(Flash, (byte)0xFF, p * _PartLength, _PartLength));
                    Reply(ok);
                    break;
                }
                case 0x31:
                {
                    byte[] addr = RtuServer.ReadExactly(stream, 5);
                    uint target = (uint)((addr[0] << 24) | (addr[1] << 16) | (addr[2] << 8) | addr[3]) - FlashStart;
                    bool ok = Xor(addr) && target < Flash.Length;
                    Reply(ok);
                    if (!ok) break;
                    byte[] n = RtuServer.ReadExactly(stream, 1);
                    byte[] block = RtuServer.ReadExactly(stream, n[0] + 2);
                    int length = n[0] + 1;
                    ok = Xor(n.Concat(block).ToArray()) && target + length <= Flash.Length && Flash.Skip((int)target).Take(length).All(b => b == 0xFF);
                    if (ok) Array.Copy(block, 0, Flash, target, length);
                    Reply(ok);
                    break;
                }
                case 0x21:
                {
                    bool ok = Xor(RtuServer.ReadExactly(stream, 5));
                    if (ok) Image = Flash.ToArray();
                    Reply(ok);
                    if (ok) return;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// CRC-32 (reflected 0xEDB88320, start and final xor 0xFFFFFFFF).
    /// </summary>
    static uint Crc32(IEnumerable<byte> data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int i = 0; i < 8; i++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}

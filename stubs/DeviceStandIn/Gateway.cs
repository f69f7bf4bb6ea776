// Stand-in for the stand-alone gateway's device management (command 0x61 and its sub-commands),
// written from what the SAG classes send and read: a list of devices that the sub-commands add,
// change, list and delete, and a search answered from a data file.
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;

namespace DeviceStandIn;

public class Gateway
{
    public class Device
    {
        public long Id;
        public uint Serial;
        public string Description;
        public byte Address;
        public string Host;
        public int Interval;
        public byte Type;
        public byte PointCount;
    }

    const byte EnablePairing = 1, PollInit = 2, SendInit = 3, AddRfDevice = 4, DeviceInfo = 5, Search = 10;
    const byte AddDevice = 100, DeleteDevice = 101, ChangeDevice = 102;

    /// <summary>
    /// The device types as the XML of an added device names them, with their codes.
    /// </summary>
    static readonly Dictionary<string, byte> DeviceTypes = new Dictionary<string, byte>
    {
        { "RMSRfDevice", 0 }, { "ConverterDeviceAC3000", 10 }, { "ConverterDeviceHLNT", 11 }, { "ConverterDeviceFG2", 12 },
    };

    readonly byte[] _SearchResults;
    long _NextId = 1;

    public List<Device> Devices { get; } = new List<Device>();
    public bool RespondsToPairing { get; private set; }

    /// <summary>
    /// searchFile holds the XML list of devices that a search finds.
    /// </summary>
    public Gateway(string searchFile)
    {
        _SearchResults = Deflate(File.ReadAllBytes(searchFile));
    }

    /// <summary>
    /// Answers one gateway request, or null for a sub-command or device it does not know.
    /// </summary>
    public byte[] Handle(byte[] data)
    {
        try
        {
            return Handle(new BinaryReader(new MemoryStream(data)), data);
        }
        catch (EndOfStreamException)
        {
            return null;
        }
    }

    byte[] Handle(BinaryReader r, byte[] data)
    {
        byte sub = r.ReadByte();
        switch (sub)
        {
            case EnablePairing:
                RespondsToPairing = r.ReadBoolean();
                return new[] { sub, (byte)(RespondsToPairing ? 1 : 0) };
            case PollInit:
                return new byte[] { 0 };
            case SendInit:
                return new byte[] { (byte)(RespondsToPairing ? 1 : 0) };
            case AddRfDevice:
            {
                var device = new Device { Id = _NextId++, Serial = r.ReadUInt32(), Host = "" };
                device.Description = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte()));
                device.Address = r.ReadByte();
                device.Interval = r.ReadUInt16();
                device.PointCount = r.ReadByte();
                Devices.Add(device);
                return new[] { sub };
            }
            case AddDevice:
            {
                XElement config = XElement.Load(new MemoryStream(Inflate(r.ReadBytes(data.Length - 1))));
                Devices.Add(new Device
                {
                    Id = _NextId++,
                    Serial = uint.Parse((string)config.Element("Serial")),
                    Description = (string)config.Element("Description") ?? "",
                    Host = (string)config.Element("Address") ?? "",
                    Interval = int.Parse((string)config.Element("Interval")),
                    Type = DeviceTypes[(string)config.Element("DeviceType")],
                    PointCount = (byte)config.Element("Points").Elements().Count(),
                });
                return new[] { sub };
            }
            case ChangeDevice:
            {
                long id = r.ReadInt64();
                Device device = Devices.FirstOrDefault(d => d.Id == id);
                if (device == null) return null;
                device.Description = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte()));
                device.Interval = r.ReadUInt16();
                return new[] { sub };
            }
            case DeleteDevice:
            {
                long id = r.ReadInt64();
                return Devices.RemoveAll(d => d.Id == id) == 1 ? new[] { sub } : null;
            }
            case DeviceInfo:
            {
                int index = r.ReadByte();
                if (index >= Devices.Count) return null;
                Device d = Devices[index];
                var answer = new MemoryStream();
                var w = new BinaryWriter(answer);
                w.Write(d.Id);
                w.Write(d.Serial);
                w.Write((byte)Encoding.UTF8.GetByteCount(d.Description));
                w.Write(Encoding.UTF8.GetBytes(d.Description));
                w.Write(d.Address);
                w.Write((byte)Encoding.UTF8.GetByteCount(d.Host));
                w.Write(Encoding.UTF8.GetBytes(d.Host));
                w.Write(false);
                w.Write(d.Interval);
                w.Write(d.PointCount);
                w.Write(d.Type);
                w.Write(0u);
                w.Write((ushort)(1000 + 100 * index));
                return answer.ToArray();
            }
            case Search:
                return _SearchResults;
        }
        return null;
    }

    static byte[] Deflate(byte[] data)
    {
        var result = new MemoryStream();
        using (var deflate = new DeflateStream(result, CompressionMode.Compress))
            deflate.Write(data);
        return result.ToArray();
    }

    internal static byte[] Inflate(byte[] data)
    {
        var result = new MemoryStream();
        using (var inflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
            inflate.CopyTo(result);
        return result.ToArray();
    }
}

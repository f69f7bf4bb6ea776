// Stand-in for the stand-alone gateway's device management (command 0x61 and its sub-commands),
// written from what the SAG classes send and read: a list of devices that the sub-commands add,
// change, list and delete, with their measure points, radio init requests that a test puts in,
// and a search answered from a data file by device type.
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
        /// <summary>
        /// The measure points the device was added with: type, probe index, point index.
        /// </summary>
        public List<(byte Type, byte Probe, byte Index)> Points = new List<(byte, byte, byte)>();
    }

    const byte EnablePairing = 1, PollInit = 2, SendInit = 3, AddRfDevice = 4, DeviceInfo = 5, PointInfo = 6, Search = 10;
    const byte AddDevice = 100, DeleteDevice = 101, ChangeDevice = 102;

    /// <summary>
    /// The device types as the XML of an added device names them, with their codes.
    /// </summary>
    static readonly Dictionary<string, byte> DeviceTypes = new Dictionary<string, byte>
    {
        { "RMSRfDevice", 0 }, { "ConverterDeviceAC3000", 10 }, { "ConverterDeviceHLNT", 11 }, { "ConverterDeviceFG2", 12 },
    };

    /// <summary>
    /// The measure point types as the XML of an added device names them, with their codes.
    /// </summary>
    static readonly Dictionary<string, byte> PointTypes = new Dictionary<string, byte>
    {
        { "Adc", 0x00 }, { "Humi", 0x01 }, { "Temp", 0x02 }, { "Aw", 0x03 }, { "Particle", 0x04 }, { "DewPoint", 0x10 }, { "CO2", 0x20 },
        { "Light", 0x21 }, { "Pressure", 0x30 }, { "DiffPressure", 0x31 }, { "FlowVelocity", 0x32 }, { "LogicInput", 0x3E },
        { "LogicOutput", 0x3F }, { "CalcedDewPoint", 0x64 }, { "Frostpoint", 0x65 }, { "Wetbulb", 0x66 }, { "HumidAbs", 0x67 },
        { "Difference", 0xC8 }, { "Ratio", 0xC9 }, { "Unused", 0xFF },
    };

    readonly XElement _SearchResults;
    long _NextId = 1;

    public List<Device> Devices { get; } = new List<Device>();

    /// <summary>
    /// Radio init requests the gateway received (device type, serial, value count, value types),
    /// handed out oldest first, one per poll.
    /// </summary>
    public Queue<byte[]> InitRequests { get; } = new Queue<byte[]>();
    public bool RespondsToPairing { get; private set; }

    /// <summary>
    /// searchFile holds the XML list of devices that a search finds.
    /// </summary>
    public Gateway(string searchFile)
    {
        _SearchResults = XElement.Load(searchFile);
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
                return InitRequests.Count > 0 ? new byte[] { 1 }.Concat(InitRequests.Dequeue()).ToArray() : new byte[] { 0 };
            case SendInit:
                return new byte[] { (byte)(RespondsToPairing ? 1 : 0) };
            case AddRfDevice:
            {
                var device = new Device { Id = _NextId++, Serial = r.ReadUInt32(), Host = "" };
                device.Description = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte()));
                device.Address = r.ReadByte();
                device.Interval = r.ReadUInt16();
                int pointCount = r.ReadByte();
                for (int i = 0; i < pointCount; i++)
                    device.Points.Add((r.ReadByte(), 0, r.ReadByte()));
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
                    Points = config.Element("Points").Elements().Select(p => (PointTypes[(string)p.Element("PointType")],
                        byte.Parse((string)p.Element("ProbeIndex")), byte.Parse((string)p.Element("PointIndex")))).ToList(),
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
                w.Write((byte)d.Points.Count);
                w.Write(d.Type);
                w.Write(0u);
                w.Write((ushort)(1000 + 100 * index));
                return answer.ToArray();
            }
            case PointInfo:
            {
                long id = r.ReadInt64();
                int index = r.ReadByte();
                int at = Devices.FindIndex(d => d.Id == id);
                if (at < 0 || index >= Devices[at].Points.Count) return null;
                var point = Devices[at].Points[index];
                // point id, type, probe and point index, last value (none yet), Modbus address
                return BitConverter.GetBytes(id * 256 + index).Concat(new[] { point.Type, point.Probe, point.Index })
                    .Concat(BitConverter.GetBytes(float.NaN)).Concat(BitConverter.GetBytes((ushort)(1000 + 100 * at + 2 * index))).ToArray();
            }
            case Search:
            {
                byte type = r.ReadByte();
                var found = new XElement(_SearchResults.Name, _SearchResults.Elements().Where(e => DeviceTypes[(string)e.Element("DeviceType")] == type));
                return Deflate(Encoding.UTF8.GetBytes(found.ToString()));
            }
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

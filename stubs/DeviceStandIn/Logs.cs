// The instrument stand-in's logged data: per read command a store of pages or records that the
// test puts in, walked by the requests as the driver's log, event and audit trail classes send
// them. Pages and records start with their time (seconds since 1970, little-endian).
namespace DeviceStandIn;

public class Logs
{
    const byte NoData = 0, Ok = 1, Error = 0xFF;

    /// <summary>
    /// How a command hands out its store: LAN log pages with their format, Wi-Fi log blocks of
    /// pages, event pages, records from a start time, or audit trail pages by number.
    /// </summary>
    public enum Form { Pages, Blocks, EventPages, Records, Numbered }

    readonly Dictionary<byte, (Form Form, byte Format, int Count)> _Forms = new Dictionary<byte, (Form, byte, int)>();
    readonly Dictionary<byte, List<byte[]>> _Stores = new Dictionary<byte, List<byte[]>>();
    readonly Dictionary<byte, Queue<byte[]>> _Reading = new Dictionary<byte, Queue<byte[]>>();

    public bool Handles(byte command) => _Forms.ContainsKey(command);

    /// <summary>
    /// The pages or records of a command, oldest first.
    /// </summary>
    public List<byte[]> Store(byte command) => _Stores[command];

    /// <summary>
    /// Profile line "log XX form [format] [count]".
    /// </summary>
    public void Declare(string[] tokens)
    {
        byte command = Convert.ToByte(tokens[1], 16);
        _Forms[command] = (Enum.Parse<Form>(tokens[2], true), tokens.Length > 3 ? Convert.ToByte(tokens[3]) : (byte)0, tokens.Length > 4 ? int.Parse(tokens[4]) : 1);
        _Stores[command] = new List<byte[]>();
    }

    static uint Time(byte[] entry) => BitConverter.ToUInt32(entry, 0);

    public byte[] Handle(byte command, byte[] data)
    {
        var (form, format, count) = _Forms[command];
        List<byte[]> store = _Stores[command];
        switch (form)
        {
            case Form.Records when data.Length == 8:
            {
                uint from = BitConverter.ToUInt32(data, 0);
                return store.Where(r => Time(r) >= from).OrderBy(Time).Take(count).SelectMany(r => r).ToArray();
            }
            case Form.Numbered when data.Length == 1:
                return data[0] < store.Count ? store[data[0]] : null;
            case Form.Pages or Form.Blocks or Form.EventPages when data.Length > 0 && data[0] == 1:
            {
                var selected = store.Where(p => form == Form.EventPages
                    || (data.Length == 9 && Time(p) >= BitConverter.ToUInt32(data, 1) && Time(p) <= BitConverter.ToUInt32(data, 5))).ToList();
                _Reading[command] = new Queue<byte[]>(selected);
                return new[] { selected.Count > 0 ? Ok : NoData };
            }
            case Form.Pages or Form.Blocks or Form.EventPages when data.Length == 1 && data[0] == 2:
            {
                if (!_Reading.TryGetValue(command, out var queue) || queue.Count == 0)
                    return new[] { Error };
                var pages = new List<byte[]>();
                while (queue.Count > 0 && pages.Count < count)
                    pages.Add(queue.Dequeue());
                byte status = queue.Count > 0 ? Ok : NoData;
                var answer = new List<byte> { status };
                if (form == Form.Blocks)
                    answer.AddRange(BitConverter.GetBytes((ushort)pages.Count));
                if (form != Form.EventPages)
                    answer.Add(format);
                answer.AddRange(pages.SelectMany(p => p));
                return answer.ToArray();
            }
        }
        return null;
    }
}

// The instrument stand-in's adjustment state, written from the driver's adjust classes: per value
// type and index the acquired reference points and the user and factory adjustments that the
// acquire, adjust, delete and reset commands change, answered in the layout AdjustInfoData reads.
// Also the ADC adjustment of the Wi-Fi logger.
namespace DeviceStandIn;

public class Adjust
{
    public class Channel
    {
        public List<(uint Time, float Reference, float Measured)> Acquired = new List<(uint, float, float)>();
        public byte UserCount, FactoryCount;
        public uint UserDate, FactoryDate;
        public float[] UserRefs = new float[0], FactoryRefs = new float[0];
    }

    const byte Info = 0x20, Acquire = 0x21, AcquireAdjust = 0x22, DoAdjust = 0x23, DeleteAcquired = 0x24, Reset = 0x25;
    const byte Factory = 0x10;
    const byte AdjustAdc = 0x36, DeleteAdc = 0x37, ReadAdc = 0x38;

    readonly int _MaxAcquire;
    readonly Dictionary<(byte Type, byte Index), Channel> _Channels = new Dictionary<(byte, byte), Channel>();

    /// <summary>
    /// ADC references of the Wi-Fi logger as ReadAdjustAdc answers them: 68k, 1M5 and 3k0 NTC,
    /// low offset, low counts and voltage, high counts and voltage, offset, slope.
    /// </summary>
    readonly float[] _Adc = Enumerable.Repeat(float.NaN, 10).ToArray();

    /// <summary>
    /// The ADC inputs (AdjustADCWlanMode) and the slot of the ADC answer that their reference sets.
    /// </summary>
    static readonly Dictionary<byte, int> AdcSlots = new Dictionary<byte, int> { { 0, 5 }, { 1, 7 }, { 3, 3 }, { 4, 0 }, { 5, 1 }, { 6, 2 } };

    public Adjust(int maxAcquire)
    {
        _MaxAcquire = maxAcquire;
    }

    public static bool Handles(byte command) => command is >= Info and <= Reset or >= Acquire + Factory and <= Reset + Factory or >= AdjustAdc and <= ReadAdc;

    public Channel this[byte type, byte index] => _Channels.TryGetValue((type, index), out var c) ? c : _Channels[(type, index)] = new Channel();

    /// <summary>
    /// Answers one request, or null for one the device refuses.
    /// </summary>
    public byte[] Handle(byte command, byte[] data)
    {
        if (command >= AdjustAdc)
            return HandleAdc(command, data);
        // the probes read their info by value type alone, index 0
        if (command == Info && data.Length is 1 or 2)
            return InfoAnswer(this[data[0], data.Length == 2 ? data[1] : (byte)0]);
        if (data.Length < 3) return null;
        var r = new BinaryReader(new MemoryStream(data));
        Channel c = this[r.ReadByte(), r.ReadByte()];
        r.ReadByte(); // adjust info
        bool factory = command > Reset;
        switch (command & ~Factory)
        {
            case Acquire:
            case AcquireAdjust:
                if (data.Length != 19 || c.Acquired.Count >= _MaxAcquire) return null;
                c.Acquired.Add((r.ReadUInt32(), r.ReadSingle(), r.ReadSingle()));
                if ((command & ~Factory) == AcquireAdjust) Apply(c, factory, c.Acquired[^1].Time, true);
                return new byte[0];
            case DoAdjust:
                if (data.Length != 8 || c.Acquired.Count == 0) return null;
                bool delete = r.ReadBoolean();
                Apply(c, factory, r.ReadUInt32(), delete);
                return new byte[0];
            case DeleteAcquired:
                int at = data.Length == 4 ? data[3] : int.MaxValue;
                if (at >= c.Acquired.Count) return null;
                c.Acquired.RemoveAt(at);
                return new byte[0];
            case Reset:
                if (data.Length != 7) return null;
                uint date = r.ReadUInt32();
                if (factory) { c.FactoryCount = 0; c.FactoryDate = date; c.FactoryRefs = new float[0]; }
                else { c.UserCount = 0; c.UserDate = date; c.UserRefs = new float[0]; }
                return new byte[0];
        }
        return null;
    }

    static void Apply(Channel c, bool factory, uint date, bool deleteAcquired)
    {
        float[] refs = c.Acquired.Select(a => a.Reference).ToArray();
        if (factory) { c.FactoryCount = (byte)refs.Length; c.FactoryDate = date; c.FactoryRefs = refs; }
        else { c.UserCount = (byte)refs.Length; c.UserDate = date; c.UserRefs = refs; }
        if (deleteAcquired) c.Acquired.Clear();
    }

    /// <summary>
    /// Status, maximum points, factory count, factor 0 (floats), factory date and references, user
    /// count, a spare byte, user date and references, acquired count, a spare byte, the points.
    /// </summary>
    byte[] InfoAnswer(Channel c)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        void Refs(float[] refs) { for (int i = 0; i < _MaxAcquire; i++) w.Write(i < refs.Length ? refs[i] : 0f); }
        w.Write(new byte[] { 0, (byte)_MaxAcquire, c.FactoryCount, 0 });
        w.Write(c.FactoryDate);
        Refs(c.FactoryRefs);
        w.Write(new byte[] { c.UserCount, 0 });
        w.Write(c.UserDate);
        Refs(c.UserRefs);
        w.Write(new byte[] { (byte)c.Acquired.Count, 0 });
        foreach (var a in c.Acquired)
        {
            w.Write(a.Time);
            w.Write(a.Reference);
            w.Write(a.Measured);
        }
        return ms.ToArray();
    }

    byte[] HandleAdc(byte command, byte[] data)
    {
        if (command != ReadAdc && (data.Length == 0 || data[0] != 1)) return null;
        switch (command)
        {
            case AdjustAdc when data.Length == 6 && AdcSlots.TryGetValue(data[1], out int slot):
                _Adc[slot] = BitConverter.ToSingle(data, 2);
                return new byte[0];
            case DeleteAdc when data.Length == 2 && AdcSlots.TryGetValue(data[1], out int slot):
                _Adc[slot] = float.NaN;
                return new byte[0];
            case ReadAdc:
                return new byte[] { 1 }.Concat(_Adc.SelectMany(BitConverter.GetBytes)).ToArray();
        }
        return null;
    }
}

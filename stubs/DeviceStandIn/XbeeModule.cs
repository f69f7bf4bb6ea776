// Stand-in for an XBee 802.15.4 module in API mode, which these machines lack, written from
// Xbee802154.cs: frames "7E, length (big-endian), data, checksum (0xFF less the sum of data)".
// A transmit request (Tx16, 0x01) is answered with a transmit status (0x89) and, as the remote
// station's reply, a receive frame (0x81) carrying the same data back.
namespace DeviceStandIn;

public class XbeeModule : IDisposable
{
    readonly Stream _Port;

    /// <summary>
    /// The API frames (their data) that the host sent.
    /// </summary>
    public List<byte[]> Received { get; } = new List<byte[]>();

    public XbeeModule(string serialPath)
    {
        _Port = new FileStream(serialPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                int start = _Port.ReadByte();
                if (start < 0) return; // the pseudo-terminal closed
                if (start != 0x7E) continue;
                int length = (_Port.ReadByte() << 8) | _Port.ReadByte();
                byte[] data = new byte[length];
                _Port.ReadExactly(data, 0, length);
                if ((byte)(0xFF - data.Sum(b => b)) != (byte)_Port.ReadByte()) continue;
                lock (Received) Received.Add(data);
                if (data[0] != 0x01 || data.Length < 5) continue;
                // status: frame id, success; received: source address, rssi 40, options, data
                Send(new byte[] { 0x89, data[1], 0x00 });
                Send(new byte[] { 0x81, data[2], data[3], 40, 0 }.Concat(data.Skip(5)).ToArray());
            }
        }
        catch (Exception)
        {
            // the pseudo-terminal closed
        }
    }

    void Send(byte[] data)
    {
        byte[] frame = new byte[] { 0x7E, (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).Append((byte)(0xFF - data.Sum(b => b))).ToArray();
        _Port.Write(frame);
        _Port.Flush();
    }

    public void Dispose() => _Port.Dispose();
}

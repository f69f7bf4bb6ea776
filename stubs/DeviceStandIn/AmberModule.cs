// Stand-in for an Amber radio module (AMB8626 or AMB9625) with the radio loggers in its reach,
// which these machines lack. Written from the frames the driver builds and parses (AmbBase.cs,
// Amb8626Telegram.cs, AmberConfig.cs): frames "02 CMD LEN payload XOR"; settings read (0x0A) and
// write (0x09) of the 96-byte configuration, reset (0x05), a confirmation after each radio
// transmit (0x01), and received telegrams as 0x81 [source net][source address][data][rssi].
using System.Net;
using System.Net.Sockets;

namespace DeviceStandIn;

public class AmberModule : IDisposable
{
    const byte DataEx = 0x01, Reset = 0x05, WriteSettings = 0x09, ReadSettings = 0x0A, Received = 0x81;
    const byte Confirmation = 0x40;

    readonly byte[] _Config = new byte[96];
    readonly object _WriteLock = new object();
    TcpListener _Listener;
    Stream _Host;

    public List<RadioLogger> Loggers { get; } = new List<RadioLogger>();

    /// <summary>
    /// The radio channel, network id and address that the host configured.
    /// </summary>
    public byte Channel => _Config[42];
    public byte NetId => _Config[28];
    public byte Address => _Config[29];

    /// <summary>
    /// How often the host reset the module.
    /// </summary>
    public int Resets { get; private set; }

    public int Port => ((IPEndPoint)_Listener.LocalEndpoint).Port;

    /// <summary>
    /// The module on a loopback port, as the driver's TCP port type reaches it; port 0 takes a free
    /// one.
    /// </summary>
    public AmberModule OnTcp(int port)
    {
        _Listener = RtuServer.Listen(port, Serve);
        return this;
    }

    /// <summary>
    /// The module on the far end of a pseudo-terminal.
    /// </summary>
    public AmberModule OnSerial(string path)
    {
        var stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        new Thread(() => Serve(stream)) { IsBackground = true }.Start();
        return this;
    }

    public RadioLogger Add(RadioLogger logger)
    {
        logger.Module = this;
        Loggers.Add(logger);
        return logger;
    }

    void Serve(Stream host)
    {
        _Host = host;
        try
        {
            while (true)
            {
                int start = host.ReadByte();
                if (start < 0) return; // the host closed the connection
                if (start != 0x02) continue;
                byte command = (byte)host.ReadByte();
                byte[] payload = new byte[host.ReadByte()];
                host.ReadExactly(payload, 0, payload.Length);
                byte xor = (byte)host.ReadByte();
                if (new byte[] { 0x02, command, (byte)payload.Length }.Concat(payload).Aggregate((byte)0, (x, b) => (byte)(x ^ b)) != xor)
                    continue;
                switch (command)
                {
                    case ReadSettings:
                        Send(ReadSettings | Confirmation, new byte[] { 0, (byte)_Config.Length }.Concat(_Config).ToArray());
                        break;
                    case WriteSettings when payload.Length == 2 + _Config.Length:
                        Array.Copy(payload, 2, _Config, 0, _Config.Length);
                        Send(WriteSettings | Confirmation, new byte[] { 0 });
                        break;
                    case Reset:
                        Resets++;
                        Send(Reset | Confirmation, new byte[] { 0 });
                        Thread.Sleep(50);
                        Send(Reset | Confirmation, new byte[] { 0 });
                        break;
                    case DataEx when payload.Length >= 3:
                        Send(DataEx | Confirmation, new byte[] { 0 });
                        byte[] data = payload.Skip(3).ToArray();
                        foreach (RadioLogger logger in Loggers.Where(l => l.Hears(payload[0], payload[1], payload[2])).ToList())
                            logger.Receive(data);
                        break;
                    default:
                        Send(command | Confirmation, new byte[] { 1 });
                        break;
                }
            }
        }
        catch (Exception)
        {
            // the host closed the connection
        }
    }

    /// <summary>
    /// A telegram from a logger reaches the host when the logger sends on the module's channel.
    /// </summary>
    public void FromRadio(RadioLogger logger, byte[] data)
    {
        if (logger.Channel != Channel || _Host == null) return;
        Send(Received, new[] { logger.NetId, logger.Address }.Concat(data).Append((byte)logger.Rssi).ToArray());
    }

    void Send(int command, byte[] payload)
    {
        byte[] frame = new byte[] { 0x02, (byte)command, (byte)payload.Length }.Concat(payload).ToArray();
        frame = frame.Append(frame.Aggregate((byte)0, (x, b) => (byte)(x ^ b))).ToArray();
        lock (_WriteLock)
        {
            _Host.Write(frame);
            _Host.Flush();
        }
    }

    public void Dispose()
    {
        _Listener?.Stop();
        _Host?.Dispose();
    }
}

// The instrument stand-in's serial side: Modbus RTU framing as PellaRa.WriteMessage sends and
// ReadRtuMessage reads it (length big-endian, CRC16 low byte first), on a stream: the far end of
// a pseudo-terminal pair, or a loopback TCP connection that the FTDI library stand-in carries.
using System.Net;
using System.Net.Sockets;

namespace DeviceStandIn;

public class RtuServer : IDisposable
{
    readonly Instrument _Instrument;
    TcpListener _Listener;
    Stream _Serial;

    public RtuServer(Instrument instrument)
    {
        _Instrument = instrument;
    }

    public int Port => ((IPEndPoint)_Listener.LocalEndpoint).Port;

    /// <summary>
    /// Serves the pseudo-terminal (or other serial device) at path.
    /// </summary>
    public RtuServer OnSerial(string path)
    {
        _Serial = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        new Thread(() => Serve(_Serial)) { IsBackground = true }.Start();
        return this;
    }

    /// <summary>
    /// Serves raw RTU frames on 127.0.0.1; port 0 takes a free one.
    /// </summary>
    public RtuServer OnTcp(int port)
    {
        _Listener = Listen(port, Serve);
        return this;
    }

    /// <summary>
    /// Listens on 127.0.0.1 (port 0 takes a free one) and serves each connection on a thread of
    /// its own, so a busy thread pool never delays an answer.
    /// </summary>
    public static TcpListener Listen(int port, Action<Stream> serve)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => { using (client) serve(client.GetStream()); }) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    /// <summary>
    /// Answers frames until the stream ends; a frame with a wrong CRC gets no answer.
    /// </summary>
    void Serve(Stream stream)
    {
        try
        {
            while (true)
            {
                byte[] head = ReadExactly(stream, 5);
                byte[] rest = ReadExactly(stream, ((head[2] << 8) | head[3]) + 2);
                byte[] frame = head.Concat(rest).ToArray();
                if (Instrument.Crc16(frame.Take(frame.Length - 2)) != BitConverter.ToUInt16(frame, frame.Length - 2))
                    continue;
                byte command = head[4];
                byte[] answer = _Instrument.Reply(ref command, rest.Take(rest.Length - 2).ToArray());
                var reply = new List<byte> { head[0], head[1], (byte)(answer.Length >> 8), (byte)answer.Length, command };
                reply.AddRange(answer);
                reply.AddRange(BitConverter.GetBytes(Instrument.Crc16(reply)));
                stream.Write(reply.ToArray());
                stream.Flush();
                if (_Instrument.Firmware?.BootloaderRequested == true)
                    _Instrument.Firmware.ServeBootloader(stream);
            }
        }
        catch (Exception)
        {
            // the other end closed
        }
    }

    internal static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }

    public void Dispose()
    {
        _Listener?.Stop();
        _Serial?.Dispose();
    }
}

// The instrument stand-in's Modbus TCP side, framed as PellaRa.WriteMessage sends and
// PellaRa.ReadTcpMessage reads.
using System.Net;
using System.Net.Sockets;

namespace DeviceStandIn;

public class TcpServer : IDisposable
{
    readonly Instrument _Instrument;
    readonly TcpListener _Listener;

    public int Port => ((IPEndPoint)_Listener.LocalEndpoint).Port;

    /// <summary>
    /// Listens on 127.0.0.1; port 0 takes a free one.
    /// </summary>
    public TcpServer(Instrument instrument, int port)
    {
        _Instrument = instrument;
        _Listener = new TcpListener(IPAddress.Loopback, port);
        _Listener.Start();
        new Thread(AcceptLoop) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Each connection gets a thread of its own, so a busy thread pool never delays an answer.
    /// </summary>
    void AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = _Listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// Serves requests until the client closes the connection.
    /// </summary>
    void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                while (true)
                {
                    byte[] mbap = ReadExactly(stream, 6);
                    byte[] pdu = ReadExactly(stream, (mbap[4] << 8) | mbap[5]);
                    // address, function, 2-byte length (big-endian), command, data
                    byte[] data = pdu.Skip(5).ToArray();
                    byte[] answer = _Instrument.Handle(pdu[4], data, out byte error);
                    byte command = pdu[4];
                    if (answer == null)
                    {
                        command |= 0x80;
                        answer = new[] { error };
                    }
                    var reply = new List<byte> { mbap[0], mbap[1], 0, 0 };
                    reply.Add((byte)((answer.Length + 5) >> 8));
                    reply.Add((byte)(answer.Length + 5));
                    reply.Add(pdu[0]);
                    reply.Add(pdu[1]);
                    // The inner length is little-endian in the answer, as ReadTcpMessage reads it.
                    reply.AddRange(BitConverter.GetBytes((ushort)answer.Length));
                    reply.Add(command);
                    reply.AddRange(answer);
                    stream.Write(reply.ToArray());
                    if (_Instrument.Firmware?.BootloaderRequested == true)
                        _Instrument.Firmware.ServeBootloader(stream);
                }
            }
            catch (Exception)
            {
                // the client closed the connection
            }
        }
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }

    public void Dispose()
    {
        _Listener.Stop();
    }
}

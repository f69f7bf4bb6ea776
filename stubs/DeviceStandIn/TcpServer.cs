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
    /// How many connections the clients made.
    /// </summary>
    public int Connections { get; private set; }

    /// <summary>
    /// Listens on 127.0.0.1; port 0 takes a free one.
    /// </summary>
    public TcpServer(Instrument instrument, int port)
    {
        _Instrument = instrument;
        _Listener = RtuServer.Listen(port, stream =>
        {
            Connections++;
            Serve(stream);
        });
    }

    /// <summary>
    /// Serves requests until the client closes the connection.
    /// </summary>
    void Serve(Stream stream)
    {
        try
        {
            while (true)
            {
                byte[] mbap = RtuServer.ReadExactly(stream, 6);
                byte[] pdu = RtuServer.ReadExactly(stream, (mbap[4] << 8) | mbap[5]);
                byte[] reply = Answer(_Instrument, mbap.Concat(pdu).ToArray());
                stream.Write(reply);
                if (_Instrument.Firmware?.BootloaderRequested == true)
                    _Instrument.Firmware.ServeBootloader(stream);
            }
        }
        catch (Exception)
        {
            // the client closed the connection
        }
    }

    /// <summary>
    /// The answer to one request frame: MBAP header, then address, function, 2-byte length
    /// (big-endian), command and data. The answer is framed the same way.
    /// </summary>
    public static byte[] Answer(Instrument instrument, byte[] request)
    {
        if (request.Length < 11) return null;
        byte[] data = request.Skip(11).ToArray();
        byte command = request[10];
        byte[] answer = instrument.Reply(ref command, data);
        var reply = new List<byte> { request[0], request[1], 0, 0, (byte)((answer.Length + 5) >> 8), (byte)(answer.Length + 5), request[6], request[7] };
        reply.AddRange(new[] { (byte)(answer.Length >> 8), (byte)answer.Length });
        reply.Add(command);
        reply.AddRange(answer);
        return reply.ToArray();
    }

    public void Dispose()
    {
        _Listener.Stop();
    }
}

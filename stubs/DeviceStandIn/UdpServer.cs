// The instrument stand-in's UDP side: one datagram each way, in the Modbus TCP framing that the
// driver's UDP port uses; on port 502 of a test network it also answers the discovery scan
// (command 101) and takes the network settings (command 103).
using System.Net;
using System.Net.Sockets;

namespace DeviceStandIn;

public class UdpServer : IDisposable
{
    readonly UdpClient _Udp;

    public int Port => ((IPEndPoint)_Udp.Client.LocalEndPoint).Port;

    /// <summary>
    /// Listens on 127.0.0.1; port 0 takes a free one.
    /// </summary>
    public UdpServer(Instrument instrument, int port) : this(instrument, new IPEndPoint(IPAddress.Loopback, port), null)
    {
    }

    /// <summary>
    /// Listens on endpoint, and only on the network device named, where one is (broadcasts too).
    /// </summary>
    public UdpServer(Instrument instrument, IPEndPoint endpoint, string device)
    {
        _Udp = new UdpClient();
        _Udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        if (device != null)
            BindToDevice(_Udp.Client, device);
        _Udp.Client.Bind(endpoint);
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = _Udp.Receive(ref from);
                    byte[] reply = TcpServer.Answer(instrument, request);
                    if (reply != null) _Udp.Send(reply, reply.Length, from);
                }
            }
            catch (Exception)
            {
                // disposed
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// SO_BINDTODEVICE: only datagrams that arrive on that device reach the socket.
    /// </summary>
    public static void BindToDevice(Socket socket, string device)
    {
        socket.SetRawSocketOption(1, 25, System.Text.Encoding.ASCII.GetBytes(device + "\0"));
    }

    public void Dispose() => _Udp.Dispose();
}

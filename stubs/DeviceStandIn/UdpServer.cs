// The instrument stand-in's UDP side: one datagram each way, in the Modbus TCP framing that the
// driver's UDP port uses.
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
    public UdpServer(Instrument instrument, int port)
    {
        _Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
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

    public void Dispose() => _Udp.Dispose();
}

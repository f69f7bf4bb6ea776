// Stand-in for a Digi serial server (Digi Connect ME), which these machines lack, written from
// TCP.GetDigiInterfaceAddresses and DigiConnectMeReboot: it answers the multicast query ("DIGI"
// on UDP 2362) from its own address, and serves the web interface's login page (which sets a
// cookie), login form (which sets the session cookie) and reboot form (answered 303).
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DeviceStandIn;

public class DigiServer : IDisposable
{
    UdpClient _Udp;
    HttpListener _Web;
    string _LoginCookie, _SessionCookie;

    /// <summary>
    /// How often the reboot form was posted with a valid session.
    /// </summary>
    public int Reboots { get; private set; }

    /// <summary>
    /// Answers the query sent to group:port on the network device named, which has address.
    /// </summary>
    public DigiServer OnDiscovery(IPAddress group, int port, string device, IPAddress address)
    {
        _Udp = new UdpClient();
        _Udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        UdpServer.BindToDevice(_Udp.Client, device);
        _Udp.Client.Bind(new IPEndPoint(IPAddress.Any, port));
        _Udp.JoinMulticastGroup(group, address);
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] query = _Udp.Receive(ref from);
                    if (query.Length >= 4 && Encoding.ASCII.GetString(query, 0, 4) == "DIGI")
                    {
                        byte[] answer = Encoding.ASCII.GetBytes("DIGI").Concat(new byte[] { 0, 2 }).Concat(address.GetAddressBytes()).ToArray();
                        _Udp.Send(answer, answer.Length, from);
                    }
                }
            }
            catch (Exception)
            {
                // disposed
            }
        }) { IsBackground = true }.Start();
        return this;
    }

    /// <summary>
    /// Serves the web interface at prefix, e.g. http://127.0.0.1:80/.
    /// </summary>
    public DigiServer OnWeb(string prefix)
    {
        _Web = new HttpListener();
        _Web.Prefixes.Add(prefix);
        _Web.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                    Serve(_Web.GetContext());
            }
            catch (Exception)
            {
                // stopped
            }
        }) { IsBackground = true }.Start();
        return this;
    }

    void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string cookie = request.Cookies.Count > 0 ? request.Cookies[0].Name + "=" + request.Cookies[0].Value : null;
        string form = request.HasEntityBody ? new StreamReader(request.InputStream).ReadToEnd() : "";
        var fields = form.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('=')).ToDictionary(f => f[0], f => f.Length > 1 ? f[1] : "");
        response.StatusCode = 403;
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/login.htm")
        {
            _LoginCookie = "LOGIN=" + Guid.NewGuid().ToString("N");
            response.Headers.Add("Set-Cookie", _LoginCookie + "; path=/");
            response.StatusCode = 200;
        }
        else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/Forms/login_1" && cookie == _LoginCookie
            && fields.TryGetValue("username", out string user) && user.Length > 0 && fields.TryGetValue("password", out string password) && password.Length > 0)
        {
            _SessionCookie = "SESSION=" + Guid.NewGuid().ToString("N");
            response.Headers.Add("Set-Cookie", _SessionCookie + "; path=/");
            response.StatusCode = 200;
        }
        else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/Forms/reboot_1" && cookie == _SessionCookie && _SessionCookie != null
            && fields.TryGetValue("Submit", out string submit) && submit == "Reboot")
        {
            Reboots++;
            response.StatusCode = 303;
            response.Headers.Add("Location", "/reboot.htm");
        }
        response.Close();
    }

    public void Dispose()
    {
        _Udp?.Dispose();
        _Web?.Stop();
    }
}

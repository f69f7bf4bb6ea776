/*
 * Reboots a device through its HTTP admin pages by replaying a browser session. RebootDigi pings
 * the host, GetFirstCooke fetches the login page for a session cookie, GetLoginCooke posts the
 * login form with that cookie and reads the cookie sent back, and PostReboot posts the reboot form
 * with the logged-in cookie. The steps must run in this order, because each request carries the
 * cookie the previous one returned. Cookies pass between steps as two-element key/value arrays,
 * and any exception along the way becomes a false result.
 */
using System;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace wDeviceWin.PortDrivers.Extra
{
    public static class DigiConnectMeReboot
    {

        #region Public Methods

        public static bool RebootDigi(string host)
        {
            try
            {
                if (host.IndexOf(':') != -1)
                    host = host.Split(':')[0];

                Ping ping = new Ping();
                // Waits up to 5000 ms; an unreachable host returns false before any HTTP request
                // is made.
                PingReply pingRet = ping.Send(host, 5000);
                if (pingRet.Status != IPStatus.Success)
                    return false;

                string[] cooke = GetFirstCooke(host);
                string[] loginCooke = GetLoginCooke(host, cooke[0], cooke[1]);
                HttpStatusCode rebootRet = PostReboot(host, loginCooke[0], loginCooke[1]);
                // Success means only a 303 See Other reply to the reboot post; any other status
                // returns false.
                return rebootRet == HttpStatusCode.SeeOther;
            }
            catch (Exception)
            {
                // Also absorbs web errors, timeouts and a reply with no Set-Cookie header, whose
                // null value fails at Split.
                return false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static string[] GetFirstCooke(string host)
        {
            HttpWebRequest webReq = WebRequest.Create(string.Format("http://{0}/login.htm", host)) as HttpWebRequest;
            webReq.Timeout = 5000;
            webReq.Method = "GET";
            // Redirects are off so the headers read below belong to this response, not to a
            // redirect target.
            webReq.AllowAutoRedirect = false;
            HttpWebResponse webResp = webReq.GetResponse() as HttpWebResponse;
            WebHeaderCollection webHeader = webResp.Headers;
            string setCooke = webHeader.Get("Set-Cookie");
            webResp.Close();
            // Keeps the first name=value pair before any attributes, e.g. "SID=ab12; path=/" gives
            // "SID=ab12" and then ["SID", "ab12"].
            string cookeKeyValue = setCooke.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)[0];
            string[] keyValue = cookeKeyValue.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
            string cookeKey = keyValue[0];
            string cookeValue = keyValue[1];
            webResp = null;
            webReq = null;
            return new string[] { cookeKey, cookeValue };
        }

        private static string[] GetLoginCooke(string host, string cookieKey, string cookieValue)
        {
            StringBuilder sb = new StringBuilder();
            // Fields are joined with '&' into a form-encoded body, and the last field has no
            // trailing '&'.
            sb.Append(string.Format("{0}={1}&", "cache", ""));
            sb.Append(string.Format("{0}={1}&", "protocol", "http"));
            sb.Append(string.Format("{0}={1}&", "username", "deviceuser"));
            sb.Append(string.Format("{0}={1}&", "password", "PASSWORD_PLACEHOLDER"));
            sb.Append(string.Format("{0}={1}", "btLogin", "Login"));
            byte[] postData = Encoding.UTF8.GetBytes(sb.ToString());

            HttpWebRequest webReq = WebRequest.Create(string.Format("http://{0}/Forms/login_1", host)) as HttpWebRequest;
            webReq.Timeout = 5000;
            webReq.Method = "POST";
            webReq.AllowAutoRedirect = false;
            webReq.ContentType = "application/x-www-form-urlencoded";
            webReq.CookieContainer = new System.Net.CookieContainer();
            // The cookie is scoped to this host and path "/" so the container sends it with the
            // request.
            webReq.CookieContainer.Add(new System.Net.Cookie(cookieKey, cookieValue, "/", host));

            System.IO.Stream streamOut = webReq.GetRequestStream();
            streamOut.Write(postData, 0, postData.Length);
            streamOut.Flush();
            HttpWebResponse webResp = webReq.GetResponse() as HttpWebResponse;
            WebHeaderCollection webHeader = webResp.Headers;
            // The login reply sets a new cookie, parsed as in GetFirstCooke, and that cookie
            // authorizes the reboot post.
            string setCooke = webHeader.Get("Set-Cookie");
            webResp.Close();
            string cookeKeyValue = setCooke.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries)[0];
            string[] keyValue = cookeKeyValue.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
            string cookeKey = keyValue[0];
            string cookeValue = keyValue[1];
            webResp = null;
            webReq = null;
            return new string[] { cookeKey, cookeValue };
        }

        private static HttpStatusCode PostReboot(string host, string cookieKey, string cookieValue)
        {
            StringBuilder sb = new StringBuilder();
            // The body is the single field "Submit=Reboot".
            sb.Append(string.Format("{0}={1}", "Submit", "Reboot"));
            byte[] postData = Encoding.UTF8.GetBytes(sb.ToString());

            HttpWebRequest webReq = WebRequest.Create(string.Format("http://{0}/Forms/reboot_1", host)) as HttpWebRequest;
            webReq.Timeout = 5000;
            webReq.Method = "POST";
            webReq.AllowAutoRedirect = false;
            webReq.ContentType = "application/x-www-form-urlencoded";
            webReq.CookieContainer = new System.Net.CookieContainer();
            webReq.CookieContainer.Add(new System.Net.Cookie(cookieKey, cookieValue, "/", host));

            System.IO.Stream streamOut = webReq.GetRequestStream();
            streamOut.Write(postData, 0, postData.Length);
            streamOut.Flush();
            HttpWebResponse webResp = webReq.GetResponse() as HttpWebResponse;
            // The body is not read; with redirects off, the caller sees the raw status code.
            return webResp.StatusCode;
        }

        #endregion Private Methods
    }
}

/*
 * Exposes the SSID of the connected Wi-Fi as a settable string status property.
 */
using System;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_ConnectedWifi
    {
        String ConnectedWifiSsid { get; set; }
    }
}

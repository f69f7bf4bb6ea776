using DeviceStandIn;
using galsaVex.Driver;
using wDeviceWin.PortDrivers;

/// <summary>
/// Starts an instrument stand-in on a free loopback port and joins a wBaseDevice to it over TCP,
/// as a caller would.
/// </summary>
static class StandIn
{
    static StandIn()
    {
        wDeviceWin.OSInit.InitWindows();
    }

    public static wBaseDevice Device(string profile, out Instrument instrument, out TcpServer server)
    {
        instrument = new Instrument(Path.Combine(AppContext.BaseDirectory, "profiles", profile + ".txt"));
        server = new TcpServer(instrument, 0);
        return new wBaseDevice(typeof(TCP), "127.0.0.1:" + server.Port);
    }

    public static wBaseDevice Device(string profile, out Instrument instrument)
    {
        return Device(profile, out instrument, out _);
    }

    /// <summary>
    /// A device whose identity has been read from the stand-in.
    /// </summary>
    public static wBaseDevice Identified(string profile, out Instrument instrument)
    {
        var device = Device(profile, out instrument);
        Xunit.Assert.Equal(galsaVex.PortDriver.PellaRa.Status.NO_ERROR, device.ReadIdentify());
        return device;
    }
}

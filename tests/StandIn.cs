using System.Diagnostics;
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

/// <summary>
/// A pseudo-terminal pair made by socat: the driver opens one end, the stand-in the other.
/// </summary>
sealed class PtyPair : IDisposable
{
    readonly Process _Socat;
    public string Driver { get; }
    public string StandIn { get; }

    /// <summary>
    /// driverLink names the driver's end; by default both ends are links in a new temporary folder.
    /// </summary>
    public PtyPair(string driverLink = null)
    {
        string dir = Directory.CreateTempSubdirectory("galsaVex").FullName;
        Driver = driverLink ?? Path.Combine(dir, "ttyDriver");
        StandIn = Path.Combine(dir, "ttyStandIn");
        _Socat = Process.Start("socat", $"pty,raw,echo=0,link={Driver} pty,raw,echo=0,link={StandIn}");
        SpinWait.SpinUntil(() => File.Exists(Driver) && File.Exists(StandIn), 10000);
    }

    public void Dispose()
    {
        _Socat.Kill();
        _Socat.WaitForExit();
    }
}

/*
 * Tests UDP discovery, Digi multicast lookup, Digi reboot and a failed TCP connect against
 * UdpServer and DigiServer instances, and tests ADBWrapper against a stub adb command. Addresses
 * and the peer's device name come from environment variables. NetworkFactAttribute skips the
 * network tests when the peer-device variable is unset. The network tests share the "ports" xUnit
 * collection, so they never run in parallel with other tests of that collection, since they bind
 * fixed ports such as 502 and 80. AdbTests passes a temporary state directory to the stub through
 * ADB_STUB_STATE.
 */
using System.Net;
using DeviceStandIn;
using galsaVex.Driver;
using wDeviceWin.PortDrivers;
using wDeviceWin.PortDrivers.Extra;
using wDeviceWin.Tools;
using Xunit;

/// <summary>
/// Runs only in the test network namespace that tests/run makes: its host and peer addresses and
/// the peer's device come from the environment.
/// </summary>
public sealed class NetworkFactAttribute : FactAttribute
{
    public NetworkFactAttribute()
    {
        if (Environment.GetEnvironmentVariable("GALSAVEX_TEST_PEER_DEVICE") == null)
            Skip = "needs the test network namespace of tests/run";
    }
}

[Collection("ports")]
public class NetworkTests
{
    static readonly string PeerDevice = Environment.GetEnvironmentVariable("GALSAVEX_TEST_PEER_DEVICE");
    /// <summary>
    /// Host and Peer re-read and parse their variable on every access.
    /// </summary>
    static IPAddress Host => IPAddress.Parse(Environment.GetEnvironmentVariable("GALSAVEX_TEST_HOST_ADDRESS"));
    static IPAddress Peer => IPAddress.Parse(Environment.GetEnvironmentVariable("GALSAVEX_TEST_PEER_ADDRESS"));

    /// <summary>
    /// A static constructor runs once, before the first instance or static member of the class is
    /// used.
    /// </summary>
    static NetworkTests()
    {
        wDeviceWin.OSInit.InitWindows();
    }

    [NetworkFact]
    public void UdpDiscoveryAndNetworkSettings()
    {
        var instrument = new Instrument(Path.Combine(AppContext.BaseDirectory, "profiles", "lanlogger.txt"));
        // The instrument answers on UDP port 502 of the peer device; its serial and device type
        // are what discovery must report.
        using var server = new UdpServer(instrument, new IPEndPoint(IPAddress.Any, 502), PeerDevice);
        var host = new galsaVex.Model.IPAddress(Host.GetAddressBytes());

        var all = UdpDiscovery.Discover(1000, 1000);
        Assert.NotEmpty(all);
        Assert.All(all, a => Assert.Equal(70000001u, a.Serial));
        // LocalInterfaceAddres is the host interface an answer arrived on, and at least one answer
        // must match the host address.
        Assert.Contains(all, a => a.LocalInterfaceAddres == host);
        Assert.Equal(galsaVex.Enums.DeviceType.LanLoggerOneProbeInput, all[0].DeviceID);

        var found = UdpDiscovery.WaitForOneDeviceOnSpecificInterfaceIp(host, TimeSpan.FromSeconds(10));
        Assert.NotNull(found);
        Assert.Equal("192.0.2.20", found.IP.ToString());
        found.IP = new galsaVex.Model.IPAddress(new byte[] { 192, 0, 2, 77 });
        found.DHCP = true;
        UdpDiscovery.WriteConfig(found);
        // Waits up to 5 seconds for the instrument to receive command 0x67 after the config write,
        // then discovers again to see the new address and DHCP flag.
        SpinWait.SpinUntil(() => instrument.Received.ToArray().Any(r => r.Command == 0x67), 5000);
        var again = Assert.Single(UdpDiscovery.DiscoverOnSpecificInterfaceIp(host));
        Assert.Equal(("192.0.2.77", true), (again.IP.ToString(), again.DHCP));
        // Discovery on an interface address the host does not have must find nothing.
        Assert.Empty(UdpDiscovery.DiscoverOnSpecificInterfaceIp(new galsaVex.Model.IPAddress(new byte[] { 192, 0, 2, 1 })));
    }

    [NetworkFact]
    public void DigiServerAnswersItsMulticastQuery()
    {
        using var digi = new DigiServer().OnDiscovery(IPAddress.Parse("224.0.5.128"), 2362, PeerDevice, Peer);
        Assert.Equal(new[] { Peer }, TCP.GetDigiInterfaceAddresses(1000));
    }

    [NetworkFact]
    public void RebootDigi()
    {
        using var digi = new DigiServer().OnWeb("http://127.0.0.1:80/");
        // A reboot against the listening loopback server succeeds and is counted once. A loopback
        // address with no server must return false rather than throw.
        Assert.True(DigiConnectMeReboot.RebootDigi("127.0.0.1"));
        Assert.Equal(1, digi.Reboots);
        Assert.False(DigiConnectMeReboot.RebootDigi("127.0.0.2"));
    }

    [NetworkFact]
    public void UnreachableDeviceGivesCouldNotConnect()
    {
        byte[] absent = Host.GetAddressBytes();
        // This is the host address with its last byte set to 99, where no device answers, so
        // ReadIdentify must report CouldNotConnect.
        absent[3] = 99;
        var device = new wBaseDevice(typeof(TCP), new IPAddress(absent) + ":502");
        Assert.Equal(galsaVex.PortDriver.PellaRa.Status.CouldNotConnect, device.ReadIdentify());
    }
}

public class AdbTests
{
    [Fact]
    public void AdbWrapperWithOnePhone()
    {
        string state = Directory.CreateTempSubdirectory("adb").FullName;
        // ADB_STUB_STATE and ADB_PATH are process-wide, so they are set before any ADBWrapper call
        // to point the stub at a fresh temporary directory.
        Environment.SetEnvironmentVariable("ADB_STUB_STATE", state);
        ADBWrapper.ADB_PATH = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/adb/adb"));
        var phone = Assert.Single(ADBWrapper.ListDevices());
        Assert.Equal(("STANDIN0001", "device"), (phone.Serial, phone.Description));

        string apk = Path.Combine(state, "com.example.logger.apk");
        File.WriteAllBytes(apk, new byte[] { 0x50, 0x4B });
        Assert.True(ADBWrapper.InstallPackage(apk));
        Assert.True(ADBWrapper.ClearPackage("com.example.logger"));
        // A package name with text after a semicolon must be refused.
        Assert.False(ADBWrapper.ClearPackage("com.example.logger; reboot"));
        Assert.True(ADBWrapper.UninstallPackage("com.example.logger"));
        // Uninstalling a package that is already gone returns false.
        Assert.False(ADBWrapper.UninstallPackage("com.example.logger"));
        Assert.False(ADBWrapper.InstallPackage(Path.Combine(state, "missing.apk")));

        string id = ADBWrapper.GetAndroidId();
        Assert.Matches("^[0-9a-f]{16}$", id);
        // The id must be 16 lowercase hex digits and the same on a second call.
        Assert.Equal(id, ADBWrapper.GetAndroidId());
        Assert.True(ADBWrapper.SetMarketAppsOnly(true));
        // The stub records the setting in a file under settings: true writes 1, and
        // SetMarketAppsOnly2(false) writes 0.
        Assert.Equal("1", File.ReadAllText(Path.Combine(state, "settings", "install_non_market_apps")).Trim());
        Assert.True(ADBWrapper.SetMarketAppsOnly2(false));
        Assert.Equal("0", File.ReadAllText(Path.Combine(state, "settings", "install_non_market_apps")).Trim());

        ADBWrapper.StartActivity("com.example.logger/.MainActivity", Tuple.Create("serial", "4711"), Tuple.Create("mode", "service"));
        Assert.Contains("cmp=com.example.logger/.MainActivity} extras: serial=4711 mode=service", ADBWrapper.GetLogcat("ActivityManager"));
        // A tag with no log lines gives empty output.
        Assert.Equal("", ADBWrapper.GetLogcat("NoSuchTag").Trim());
    }
}

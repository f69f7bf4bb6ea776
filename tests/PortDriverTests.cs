using DeviceStandIn;
using galsaVex.Driver;
using galsaVex.Driver.Properties;
using galsaVex.PortDriver;
using wDeviceWin.PortDrivers;
using Xunit;

/// <summary>
/// Port.CloseAllOpenPorts closes every port of the process, so these tests run apart from the
/// others.
/// </summary>
[CollectionDefinition("ports", DisableParallelization = true)]
public class PortsCollection
{
}

[Collection("ports")]
public class PortDriverTests
{
    /// <summary>
    /// Each call loads a new Instrument from the hcd profile next to the test binaries, so every
    /// server starts from the same state.
    /// </summary>
    static Instrument Hcd() => new Instrument(Path.Combine(AppContext.BaseDirectory, "profiles", "hcd.txt"));

    /// <summary>
    /// Identity, then a setting written and read back, through the given port type.
    /// </summary>
    static void IdentifyAndWriteSetting(Type portType, string address, int baudrate = 19200)
    {
        // The baud rate only matters for the serial port types; the network tests keep the default
        // of 19200.
        var device = new wBaseDevice(portType, address) { Baudrate = baudrate };
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadIdentify());
        Assert.Equal(galsaVex.Enums.FirmwareID.HCD, device.Identify.FirmwareId);
        var props = (PropertiesData_Probe)device.CreateSpecific<PropertiesData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(props));
        // The byte cast wraps, so 255 becomes 0, and the written value always differs from the one
        // read.
        props.Address = (byte)(props.Address + 1);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(props));
        // A new object, so a match can only come from the device.
        var back = new PropertiesData_Probe();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        Assert.Equal(props.Address, back.Address);
    }

    [Fact]
    public void TcpAutoCloseKeepsItsConnectionAndUdp()
    {
        var instrument = Hcd();
        // Port 0 asks for a free port, which is then read back from server.Port.
        var server = new TcpServer(instrument, 0);
        string address = "127.0.0.1:" + server.Port;
        IdentifyAndWriteSetting(typeof(TCP_AutoClose), address);
        // A single connection across every exchange shows that the auto-close port kept its socket
        // open.
        Assert.Equal(1, server.Connections);
        Assert.Contains("127.0.0.1", Port.GetUsedPorts(typeof(TCP_AutoClose)));
        // CloseAllOpenPorts returns the names it closed, and afterwards the host is no longer
        // listed as in use.
        Assert.Contains("127.0.0.1", Port.CloseAllOpenPorts());
        Assert.DoesNotContain("127.0.0.1", Port.GetUsedPorts(typeof(TCP_AutoClose)));

        var udp = new UdpServer(Hcd(), 0);
        IdentifyAndWriteSetting(typeof(UDP), "127.0.0.1:" + udp.Port);
    }

    [Theory]
    [InlineData(typeof(RS232))]
    [InlineData(typeof(RS232_AutoClose))]
    public void SerialPortOverPseudoTerminal(Type portType)
    {
        using var pty = new PtyPair();
        // using var disposes in reverse order, so the RTU server stops before socat is killed.
        using var rtu = new RtuServer(Hcd()).OnSerial(pty.StandIn);
        IdentifyAndWriteSetting(portType, pty.Driver, 9600);
    }

    [Fact]
    public void UsbFtdiAdapters()
    {
        var probe = new RtuServer(Hcd()).OnTcp(0);
        var other = new RtuServer(Hcd()).OnTcp(0);
        // The asserts below show the mapping: the first field becomes SerialNumber, and a nonzero
        // third field becomes the port name, while 0 falls back to "SN_" plus the serial.
        File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "ftd2xx.conf"), new[]
        {
            $"FT4711;AMB8665-RO1 radio stick;4660;{probe.Port}",
            $"FT0815;USB-RS485 cable;0;{other.Port}",
        });
        var adapters = USB_FTDI.GetDeviceInfoList();
        Assert.Equal(new[] { "FT4711", "FT0815" }, adapters.Select(a => a.SerialNumber));
        Assert.Equal(new[] { "4660", "SN_FT0815" }, USB_FTDI.GetPortNames());
        // Only the adapter described as AMB8665 is found, and with no 9665 entry that lookup
        // returns null.
        Assert.Equal("4660", USB_FTDI.GetExactlyOneAmb8665Dongle());
        Assert.Null(USB_FTDI.GetExactlyOneAmb9665Dongle());

        IdentifyAndWriteSetting(typeof(USB_FTDI), "4660");
        IdentifyAndWriteSetting(typeof(USB_FTDI_AutoClose), "SN_FT0815");
        Assert.Contains("SN_FT0815", Port.GetUsedPorts(typeof(USB_FTDI_AutoClose)));
        Assert.Contains("SN_FT0815", Port.CloseAllOpenPorts());
        // A name that matches no adapter fails with CouldNotConnect instead of throwing.
        Assert.Equal(PellaRa.Status.CouldNotConnect, new wBaseDevice(typeof(USB_FTDI), "SN_NONE").ReadIdentify());
    }

    [Fact]
    public void AsyncDeviceOverTcpAsync()
    {
        var server = new TcpServer(Hcd(), 0);
        var device = new wBaseDeviceAsync(typeof(TCPAsync), "127.0.0.1:" + server.Port);
        // .Result blocks the test thread until the async call finishes.
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadIdentifyAsync(CancellationToken.None).Result);
        var props = Assert.IsType<PropertiesData_Probe>(device.CreateSpecific<PropertiesData>());
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadAsync(props, CancellationToken.None).Result);
        props.HumiSimulationValue = 33.3f;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.WriteAsync(props, CancellationToken.None).Result);
        var back = new PropertiesData_Probe();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadAsync(back, CancellationToken.None).Result);
        // Exact float equality holds because the same float is stored and read back.
        Assert.Equal(33.3f, back.HumiSimulationValue);
        // With no listener on loopback port 1 the connect fails and gives CouldNotConnect.
        Assert.Equal(PellaRa.Status.CouldNotConnect, new wBaseDeviceAsync(typeof(TCPAsync), "127.0.0.1:1").ReadIdentifyAsync(CancellationToken.None).Result);
    }

    [Fact]
    public void RadioModuleOverSerialPort()
    {
        using var pty = new PtyPair();
        using var module = new AmberModule().OnSerial(pty.StandIn);
        // The assert below shows that the second argument, 3, becomes the module address and the
        // third, 8, becomes the net id.
        var controller = new galsaVex.Wireless.Driver.wRfDeviceController(new galsaVex.Wireless.PortDriver.Amb8626(typeof(RS232), pty.Driver), 106, 3, 8);
        Assert.True(controller.Start());
        Assert.Equal((106, 8, 3), (module.Channel, module.NetId, module.Address));
        controller.Stop();
    }

    [Fact]
    public void XbeeModuleOnCom10()
    {
        // The driver end is linked as COM10 in the working directory, which is where
        // Xbee802154.Test opens its port.
        using var pty = new PtyPair(Path.Combine(Directory.GetCurrentDirectory(), "COM10"));
        using var xbee = new XbeeModule(pty.StandIn);
        galsaVex.Wireless.PortDriver.Xbee802154.Test(typeof(RS232));
        byte[] sent = Assert.Single(xbee.Received);
        // Exactly one frame must arrive: the five header bytes followed by the ASCII payload.
        Assert.Equal(new byte[] { 0x01, 1, 0, 0, 0 }.Concat("Hallo"u8.ToArray()), sent);
    }
}

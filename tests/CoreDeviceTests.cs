using galsaVex.Driver.DeleteLogData;
using galsaVex.Driver.Factory;
using galsaVex.Driver.FirmwareUpdate;
using galsaVex.Driver.Measurement;
using galsaVex.Driver.Properties;
using galsaVex.Driver.RawValues;
using galsaVex.Driver.Status;
using galsaVex.Enums;
using galsaVex.Model;
using galsaVex.PortDriver;
using Xunit;

public class CoreDeviceTests
{
    [Fact]
    public void ReadIdentityPicksTheDevicesClasses()
    {
        // ReadIdentify is called here directly, and the server is kept so it can be stopped below.
        var device = StandIn.Device("hcd", out _, out var server);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadIdentify());
        Assert.Equal(FirmwareID.HCD, device.Identify.FirmwareId);
        // Identification decides the supported types: the probe properties type is in, its second
        // variant is not, and CreateSpecific gives null for another device family's type.
        Assert.Contains(typeof(PropertiesData_Probe), device.GetSupportedTypes());
        Assert.DoesNotContain(typeof(PropertiesData_Probe_2), device.GetSupportedTypes());
        Assert.IsType<StatusData_Probe>(device.CreateSpecific<StatusData>());
        Assert.IsType<FactoryData_Probe>(device.CreateSpecific<FactoryData>());
        Assert.Null(device.CreateSpecific<PropertiesData_LanLogger>());

        server.Dispose();
        // With the server gone ReadIdentify reports CouldNotConnect, yet the identity read before
        // is kept.
        Assert.Equal(PellaRa.Status.CouldNotConnect, device.ReadIdentify());
        Assert.Equal(FirmwareID.HCD, device.Identify.FirmwareId);
    }

    [Fact]
    public void ReadMeasurementsAndRawValues()
    {
        var device = StandIn.Identified("hcd", out _);
        var meas = device.CreateSpecific<MeasurementData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(meas));
        Assert.IsType<MeasurementData_Probe>(meas);
        Assert.Equal(61234567u, meas.Serial);
        Assert.Equal(45.5f, meas.ValueByType(MeasurePointType.Humi).Value);
        Assert.Equal(21.25f, meas.ValueByType(MeasurePointType.Temp).Value);
        // ValueByType gives null for a point type this probe does not measure.
        Assert.Null(meas.ValueByType(MeasurePointType.CO2));

        RawValuesData raw = null;
        // ReadSpecific starts from null and fills in the device's own subclass.
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadSpecific(ref raw));
        var probeRaw = Assert.IsType<RawValuesData_Probe>(raw);
        Assert.Equal(123456u, probeRaw.CountsH);
        Assert.Equal(45.5f, probeRaw.HumiBase);
        Assert.Equal(21.25f, probeRaw.Temp);
    }

    [Fact]
    public void WriteSettingsAndReadThemBack()
    {
        var device = StandIn.Identified("hcd", out _);
        var props = (PropertiesData_Probe)device.CreateSpecific<PropertiesData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(props));
        // Address starts at 1; a fresh object read after the write must carry the new address and
        // simulation settings.
        Assert.Equal(1, props.Address);
        props.Address = 7;
        props.HumiSimulationEnable = true;
        props.HumiSimulationValue = 55.5f;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(props));

        var back = (PropertiesData_Probe)device.CreateSpecific<PropertiesData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        Assert.Equal(7, back.Address);
        Assert.True(back.HumiSimulationEnable);
        Assert.Equal(55.5f, back.HumiSimulationValue);
    }

    [Fact]
    public void WriteFactoryDataWithMac()
    {
        var device = StandIn.Identified("lanlogger", out _);
        var factory = Assert.IsType<FactoryData_LanLogger>(device.CreateSpecific<IFactoryData_MAC>());
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(factory));
        Assert.Equal("0050C2123456", factory.MAC.ToString());
        Assert.Equal(-12, factory.BattTempCoeff);
        factory.MAC = new PhysicalAddress(new byte[] { 0x00, 0x50, 0xC2, 0xAB, 0xCD, 0xEF });
        factory.Serial = 70000002;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(factory));

        var back = new FactoryData_LanLogger();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        Assert.Equal(factory.MAC, back.MAC);
        Assert.Equal(70000002u, back.Serial);
        Assert.Equal(factory.EndtestDate, back.EndtestDate);
    }

    [Fact]
    public void ReadStatus()
    {
        var device = StandIn.Identified("lanlogger", out _);
        var status = Assert.IsType<StatusData_LanLogger>(device.CreateSpecific<StatusData>());
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(status));
        // The device time comes back as a UTC DateTime.
        Assert.Equal(0x0207, status.FirmwareVersion);
        Assert.Equal(FirmwareID.LanLogger, status.FirmwareId);
        Assert.Equal(60, status.LogInterval);
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), status.DeviceTime);
        Assert.Equal(1048576u, status.TotalMemory);
    }

    [Fact]
    public void TransportRules()
    {
        var device = StandIn.Identified("lanlogger", out var instrument);
        // Each request this LAN logger does not take gets its own status: a probe read, a probe
        // write, a type with no read command and a type with no write command.
        Assert.Equal(PellaRa.Status.CommandUnknown, device.Read(new RawValuesData_Probe()));
        Assert.Equal(PellaRa.Status.ParameterError, device.Write(new PropertiesData_Probe()));
        Assert.Equal(PellaRa.Status.ReadCommandUndefined, device.Read(new DeleteLogDataData_RfLogger()));
        Assert.Equal(PellaRa.Status.WriteCommandUndefined, device.Write(new StatusData_LanLogger()));

        // a LAN firmware image: 16 parts of 256 bytes, two of them blank, then the CRC16
        byte[] image = Enumerable.Range(0, 4096).Select(i => (byte)(i / 256 is 3 or 4 ? 0xFF : i * 7)).ToArray();
        // The CRC16 goes after the image in BitConverter's byte order.
        byte[] file = image.Concat(BitConverter.GetBytes(CRC16.CalcCRC16(image))).ToArray();
        var progress = new List<int>();
        device.ProgressEvent += (s, e) => progress.Add(e.Count);
        var update = Assert.IsType<FirmwareUpdateData_LanDevices>(device.CreateSpecific<FirmwareUpdateData>());
        update.FirmwareData = file;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        Assert.Equal(image, instrument.Firmware.Image);
        Assert.Equal(16, progress.Last());
        Assert.Equal(16, progress.Count);
    }
}

using System.Reflection;
using galsaVex.Driver.Calibration;
using galsaVex.Driver.EEPROM;
using galsaVex.Driver.GetDacSettings;
using galsaVex.Driver.Gewichten;
using galsaVex.Driver.Password;
using galsaVex.Driver.Properties;
using galsaVex.Driver.SAG;
using galsaVex.Driver.SensorData;
using galsaVex.Driver.Test;
using galsaVex.Driver.WifiConfiguration;
using galsaVex.Driver.WriteProtection;
using galsaVex.Enums;
using galsaVex.Driver.MeasurementDefinition;
using galsaVex.PortDriver;
using Xunit;

public class DeviceJobTests
{
    /// <summary>
    /// Each profile must map to its own definition class; each implements the hardware-specs
    /// interface, reads 100 as startup time first, and keeps MeasureDuration at 200 after the other
    /// two fields are written.
    /// </summary>
    [Theory]
    [InlineData("tcd", typeof(MeasurementDefinitionData_TCD))]
    [InlineData("hf3a", typeof(MeasurementDefinitionData_HC2A))]
    [InlineData("hc2a", typeof(MeasurementDefinitionData_HC2U))]
    [InlineData("analogfrontend", typeof(MeasurementDefinitionData_Analog_Frontend))]
    [InlineData("hcd", typeof(MeasurementDefinitionData_Probe))]
    [InlineData("clip", typeof(MeasurementDefinitionData_Clip))]
    public void MeasurementDefinitionRoundTrip(string profile, Type expected)
    {
        var device = StandIn.Identified(profile, out var instrument);
        var definition = device.CreateSpecific<MeasurementDefinitionData>();
        Assert.IsType(expected, definition);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(definition));
        var specs = (IMeasureDefinitionData_HWSpecs)definition;
        Assert.Equal(100, specs.StartupTime);
        specs.StartupTime = 1234;
        specs.MinSupplyVoltage = 3000;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(definition));

        var back = (IMeasureDefinitionData_HWSpecs)device.CreateSpecific<MeasurementDefinitionData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        Assert.Equal(1234, back.StartupTime);
        Assert.Equal(3000, back.MinSupplyVoltage);
        Assert.Equal(200, back.MeasureDuration);
    }

    [Fact]
    public void EepromBlocks()
    {
        var device = StandIn.Identified("hcd", out var instrument);
        var write = device.CreateSpecific<EEPROMData_Probe>();
        // Three write forms fill one range: 300 to 302 from the byte write, 303 to 305 from hex
        // text whose tokens may lack 0x and be split by spaces or line breaks, and 307 from the
        // list; 306 is never written and reads 0xFF.
        write.Address = 300;
        write.Data = new byte[] { 1, 2, 3 };
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(write));
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(new EEPROMDataByteArray_Probe { Address = 303, HexData = "0x04 0x05\r\n06" }));
        var list = new EEPROMDataByteList_Probe();
        list.Entries.Add(new EEPROMDataByteList_Probe.WriteEntry { Address = 307, Value = 8 });
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(list));
        var read = new EEPROMData_Probe { Address = 300, Length = 8 };
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(read));
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 0xFF, 8 }, read.Data);

        // longer data goes out in chunks of 64 bytes
        int writes = instrument.Received.Count(r => r.Command == 0x42);
        // Seventy bytes, 0 to 69, as hex text: with 64-byte chunks that is 64 plus 6, so exactly
        // two more 0x42 requests are logged.
        string hex = string.Join(" ", Enumerable.Range(0, 70).Select(i => "0x" + i.ToString("X2")));
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(new EEPROMDataByteArray_Probe { Address = 400, HexData = hex }));
        Assert.Equal(writes + 2, instrument.Received.Count(r => r.Command == 0x42));
        var block = new EEPROMData_Probe { Address = 400, Length = 70 };
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(block));
        Assert.Equal(Enumerable.Range(0, 70).Select(i => (byte)i), block.Data);
    }

    [Theory]
    [InlineData("hcd", typeof(EEPROMDataTempComp_Probe))]
    [InlineData("hcdic", typeof(EEPROMDataTempComp_HCD_IC))]
    [InlineData("hcd", typeof(EEPROMDataPTABFactors_Probe))]
    [InlineData("hcd", typeof(EEPROMDataHumiLinearity_Probe))]
    [InlineData("hcd", typeof(EEPROMDataHub_Probe))]
    [InlineData("hf3a", typeof(EEPROMDataHumiSensorCurve_HC2A))]
    [InlineData("hf3a", typeof(EEPROMDataTempCompHumi_HC2A))]
    [InlineData("hf3a", typeof(EEPROMDataTempCompOutput_HC2A_2))]
    public void EepromTableRoundTrip(string profile, Type table)
    {
        // Each table is read first so that every property holds the device's values before a few
        // of them are replaced.
        var device = StandIn.Identified(profile, out _);
        Assert.Contains(table, device.GetSupportedTypes());
        object written = Activator.CreateInstance(table);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(written));
        // Only properties with a public setter are changed and compared; those of other value
        // types keep what was read.
        var values = table.GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null).ToList();
        foreach (PropertyInfo p in values)
        {
            object v = p.GetValue(written);
            // Float arrays get the repeating pattern -1, -0.5, 0, 0.5, 1; short arrays -50, -47,
            // -44 and so on.
            if (v is float[] f) p.SetValue(written, f.Select((_, i) => (i % 5) * 0.5f - 1f).ToArray());
            else if (v is short[] s) p.SetValue(written, s.Select((_, i) => (short)(i * 3 - 50)).ToArray());
            else if (v is float) p.SetValue(written, 1.5f);
            else if (v is byte) p.SetValue(written, (byte)7);
        }
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(written));

        object back = Activator.CreateInstance(table);
        // The read-back goes into a new instance so nothing from the written object can make the
        // comparison pass.
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        foreach (PropertyInfo p in values)
            Assert.Equal(p.GetValue(written), p.GetValue(back));
    }

    [Fact]
    public void CalibrationHistory()
    {
        var device = StandIn.Identified("tcd", out _);
        // Writing the calibration point at index 2 fills only that slot of the history; index 1
        // stays zeroed.
        var point = device.CreateSpecific<WriteCalibration_Probe>();
        point.Index = 2;
        point.TimeStamp = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);
        point.TempMeasured = 20.1f;
        point.TempRef = 20.0f;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(point));
        var history = device.CreateSpecific<CalibrationData_Probe>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(history));
        Assert.Equal(point.TimeStamp, history.Calibrations[2].TimeStamp);
        Assert.Equal(20.1f, history.Calibrations[2].TempMeasured);
        Assert.Equal(20.0f, history.Calibrations[2].TempRef);
        Assert.Equal(0f, history.Calibrations[1].TempRef);
    }

    [Fact]
    public void WeightingAndDacSettings()
    {
        var probe = StandIn.Identified("hcd", out var instrument);
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new GewichtenDataHumi_Probe { Value = 1.5f }));
        // The weighting write is checked at byte level: command 0x2F, the humidity point type, two
        // zero bytes, then the float in BitConverter's order.
        var sent = instrument.Received.Last();
        Assert.Equal(0x2F, sent.Command);
        Assert.Equal(new byte[] { (byte)MeasurePointType.Humi, 0, 0 }.Concat(BitConverter.GetBytes(1.5f)), sent.Data);

        var transmitter = StandIn.Identified("hc2a", out _);
        DacSettingData dac = null;
        // ReadSpecific fills the null reference with the transmitter's DAC class: two output
        // values, the second scaled low at -40.
        Assert.Equal(PellaRa.Status.NO_ERROR, transmitter.ReadSpecific(ref dac));
        Assert.IsType<DacSetting_HC2A>(dac);
        Assert.Equal(2, dac.NumberOfValues);
        Assert.Equal(2, dac.OutputValues.Length);
        Assert.Equal(-40f, dac.OutputValues[1].OutputScalingLow);
    }

    [Fact]
    public void PasswordAndWriteProtection()
    {
        var transmitter = StandIn.Identified("hf3a", out var instrument);
        var set = new PasswordSet { Password = "secret" };
        Assert.Equal(PellaRa.Status.NO_ERROR, transmitter.Write(set));
        Assert.Equal(StatePassword.Ok, set.Status);
        var reset = new PasswordReset { Password = "secret" };
        Assert.Equal(PellaRa.Status.NO_ERROR, transmitter.Write(reset));
        Assert.Equal(StatePassword.Ok, reset.Status);
        Assert.Null(instrument.Password);

        var probe = StandIn.Identified("hcd", out _);
        var props = probe.CreateSpecific<PropertiesData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Read(props));
        // The protection write itself goes through; after it the properties read before are
        // refused with WriteProtected, and turning protection off lets the same write pass.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new WriteProtectionData { EnableWriteProtection = true }));
        Assert.Equal(PellaRa.Status.WriteProtected, probe.Write(props));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new WriteProtectionData { EnableWriteProtection = false }));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(props));
    }

    [Fact]
    public void WifiConnectionsAndNtcCurvesByIndex()
    {
        var logger = StandIn.Identified("wifilogger", out _);
        var wifi = logger.CreateSpecific<WifiConnectionData>();
        // Wifi connections and NTC curves are stored per index and read back by setting only Index
        // on a new object.
        wifi.Index = 1;
        wifi.SSID = "lab";
        wifi.Password = "pass1234";
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(wifi));
        var ntc = (NtcCurveSensorData_WifiLogger)logger.CreateSpecific<NtcCurveSensorData>();
        ntc.Index = 2;
        ntc.Name = "NTC 10k";
        ntc.Entries = new[] { new NtcCurveSensorDataEntry { ResistorValue = 3000, TemperatureValue = 50 }, new NtcCurveSensorDataEntry { ResistorValue = 30000, TemperatureValue = 0 } };
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(ntc));

        var wifiBack = new WifiConnectionData_WifiLogger { Index = 1 };
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(wifiBack));
        Assert.Equal("lab", wifiBack.SSID);
        Assert.Equal("pass1234", wifiBack.Password);
        var ntcBack = new NtcCurveSensorData_WifiLogger { Index = 2 };
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(ntcBack));
        Assert.Equal("NTC 10k", ntcBack.Name);
        // The entries come back as 30000 then 3000, the reverse of the order they were written.
        Assert.Equal(new float[] { 30000, 3000 }, ntcBack.Entries.Select(e => e.ResistorValue));
    }

    [Fact]
    public void TestCommands()
    {
        var logger = StandIn.Identified("lanlogger", out var instrument);
        var revision = logger.CreateSpecific<TestDataReadFirmwareRevision>();
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(revision));
        // The revision reads as text; the reset write is checked through the logged request,
        // command 0x60 with the Reset test command as first data byte.
        Assert.Equal("2.07.1", revision.Revision);
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(logger.CreateSpecific<TestDataReset>()));
        Assert.Equal((0x60, (byte)TestCommand_Modbus.Reset), (instrument.Received.Last().Command, instrument.Received.Last().Data[0]));
    }

    [Fact]
    public void GatewayManagesDevices()
    {
        var gateway = StandIn.Identified("sag", out var instrument);
        // A search by converter type and host returns one device, with a different serial for each
        // type.
        var search = new SearchDeviceData { DeviceType = SAG_SaveDeviceType.ConverterDeviceAC3000, Host = "converter-1" };
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(search));
        var found = Assert.Single(search.Results);
        Assert.Equal(20123456u, found.Serial);
        Assert.Equal(MeasurePointType.Temp, found.Points[1].PointType);
        var otherType = new SearchDeviceData { DeviceType = SAG_SaveDeviceType.ConverterDeviceHLNT, Host = "converter-2" };
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(otherType));
        Assert.Equal(20654321u, Assert.Single(otherType.Results).Serial);

        // Reads every point of a device through the gateway; they must be the points of the search result.
        MeasurePointInfoData[] ReadPoints(long deviceId)
        {
            // One info request per point index of the device id; types and indices read must match
            // the search result's, in order.
            var points = found.Points.Select((p, i) => new MeasurePointInfoData { DeviceId = deviceId, MeasurePointIndex = (byte)i }).ToArray();
            Assert.All(points, p => Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(p)));
            Assert.Equal(found.Points.Select(p => (p.PointType, (byte)p.PointIndex)), points.Select(p => (p.PointType, p.PointIndex)));
            return points;
        }
        // Adding the searched device and then an RF device gives two entries; index 0 is the
        // searched one, with the interval 60 passed to FromSearchResult and three points, the
        // third a dew point.
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(new AddDeviceData { AddDevice = _SAGData.AddDeviceConfig.FromSearchResult(found, 60) }));
        var rf = new AddRfDeviceData { Serial = 30000001, Description = "Kühlhaus Süd", RfAddress = 5, Interval = 120, Points = found.Points };
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(rf));
        var info = new DeviceInfoData { DeviceIndex = 0 };
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(info));
        Assert.Equal((20123456u, "HygroLog AC3011", "12", 60, SAG_SaveDeviceType.ConverterDeviceAC3000, (byte)3),
            (info.Serial, info.Description, info.Host, info.Interval, info.Type, info.MeasurePointCount));
        Assert.Equal(MeasurePointType.DewPoint, ReadPoints(info.Id)[2].PointType);

        var change = new ChangeDeviceDescriptionAndIntervalData { ChangeDeviceId = info.Id, DeviceDescription = "Kühlraum", DeviceInterval = 300 };
        // Description and interval are changed by id and show on the next read of index 0.
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(change));
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(info));
        Assert.Equal(("Kühlraum", 300), (info.Description, info.Interval));

        // After that device is deleted, index 0 holds the RF device, whose points must still match
        // the search result it was added with.
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(new DeletedDeviceData { DeleteDeviceId = info.Id }));
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(info));
        Assert.Equal((30000001u, "Kühlhaus Süd", (byte)5, 120), (info.Serial, info.Description, info.Address, info.Interval));
        ReadPoints(info.Id);

        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(new EnableRespondPairingData { Enable = true }));
        Assert.True(instrument.Gateway.RespondsToPairing);

        // A queued init frame: device type byte, serial in BitConverter's order, point count 2,
        // then the two point types. The first poll finds and decodes it; the second finds nothing.
        instrument.Gateway.InitRequests.Enqueue(new byte[] { (byte)DeviceType.RfLoggerOneProbeInput }.Concat(BitConverter.GetBytes(30000002u))
            .Concat(new byte[] { 2, (byte)MeasurePointType.Humi, (byte)MeasurePointType.Temp }).ToArray());
        var poll = new PollReceivedRfInitData();
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(poll));
        Assert.True(poll.Found);
        Assert.Equal((DeviceType.RfLoggerOneProbeInput, 30000002u), (poll.Data.DeviceType, poll.Data.Serial));
        Assert.Equal(new[] { MeasurePointType.Humi, MeasurePointType.Temp }, poll.Data.ValueTypes);
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(poll));
        Assert.False(poll.Found);
    }

    [Fact]
    public void GatewaySettingsWithLongText()
    {
        var gateway = StandIn.Identified("sag", out _);
        var settings = Assert.IsType<PropertiesData_SAG>(gateway.CreateSpecific<PropertiesData>());
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(settings));
        // The 300-character user name comes back cut to 255, the non-ASCII password survives, and
        // the IP address is left as it was.
        settings.SNMPUser = new string('u', 300);
        settings.SNMPPassword = "Schlüssel";
        settings.MySqlServerActive = true;
        settings.NTPServers = "ntp.example";
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Write(settings));
        var back = new PropertiesData_SAG();
        Assert.Equal(PellaRa.Status.NO_ERROR, gateway.Read(back));
        Assert.Equal((new string('u', 255), "Schlüssel", true, "ntp.example", "192.168.1.10"),
            (back.SNMPUser, back.SNMPPassword, back.MySqlServerActive, back.NTPServers, back.IPAddress.ToString()));
    }
}

/*
 * Fills the instrument's log stores, keyed by a command byte, with raw pages and records, then
 * reads them back through the driver's log, event, state-log and audit-trail classes and checks
 * the decoded entries. Page and Format5 write through BinaryWriter, which is little-endian, and
 * Page pads to a given size with 0xFF. Event records and state records are built with
 * BitConverter. Most reads are limited to a time window starting at T0, and records are placed
 * outside it to show they are dropped. RadioLogPageFormats bypasses the device and hands answers,
 * a format byte followed by a page, directly to DeserializeReadAnswer.
 */
using galsaVex.Driver.AuditTrail;
using galsaVex.Driver.AuditTrailData;
using galsaVex.Driver.Event;
using galsaVex.Driver.Event2;
using galsaVex.Driver.Log;
using galsaVex.Driver.Test;
using galsaVex.Enums;
using galsaVex.PortDriver;
using Xunit;

public class LogTests
{
    static readonly DateTime T0 = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Whole seconds since the Unix epoch, with the fraction dropped by the cast; this is the
    /// 4-byte time that starts every page and record.
    /// </summary>
    static uint Seconds(DateTime t) => (uint)(t - DateTime.UnixEpoch).TotalSeconds;

    /// <summary>
    /// A page that starts with its time; the rest of size is erased (0xFF).
    /// </summary>
    static byte[] Page(int size, DateTime start, Action<BinaryWriter> body)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(Seconds(start));
        body(w);
        while (ms.Length < size) w.Write((byte)0xFF);
        return ms.ToArray();
    }

    /// <summary>
    /// Format 5: time, interval, the two value types, then humidity and temperature pairs.
    /// </summary>
    static byte[] Format5(DateTime start, int count) => Page(240, start, w =>
    {
        w.Write((ushort)60);
        w.Write((byte)MeasurePointType.Humi);
        w.Write((byte)MeasurePointType.Temp);
        // The header is 4 + 2 + 1 + 1 = 8 bytes and each pair is 8 bytes, so 29 pairs fill the
        // 240-byte page exactly (8 + 29*8 = 240).
        for (int i = 0; i < count; i++)
        {
            w.Write(40f + i);
            // Entry i holds humidity 40 + i and temperature 20 + i/4, so entry 28 reads 68 and 27.
            w.Write(20f + i / 4f);
        }
    });

    [Fact]
    public void LanLoggerDownloadKeepsTheSeriesAndMarksHoles()
    {
        var device = StandIn.Identified("lanlogger", out var instrument);
        DateTime second = T0.AddMinutes(29 + 10);
        // The first page lies two days before the window and must be dropped. The third starts 39
        // minutes after T0, while the second page's last value is at minute 28, so the one-minute
        // slots 29..38 go unfilled.
        instrument.Logs.Store(0x05).AddRange(new[] { Format5(T0.AddDays(-2), 29), Format5(T0, 29), Format5(second, 3) });
        var log = Assert.IsType<LogData_LanLogger>(device.CreateSpecific<LogData>());
        log.From = T0;
        log.To = T0.AddDays(1);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));

        // Gap markers carry infinite values, so filtering them out leaves 29 + 3 = 32 real
        // entries.
        var values = log.Data.Where(e => !float.IsInfinity(e.MeasureValues[MeasurePointType.Humi][0])).ToList();
        Assert.Equal(32, values.Count);
        Assert.Equal(T0.AddMinutes(28), values[28].Timestamp);
        Assert.Equal(68f, values[28].MeasureValues[MeasurePointType.Humi][0]);
        Assert.Equal(27f, values[28].MeasureValues[MeasurePointType.Temp][0]);
        Assert.Equal(second.AddMinutes(2), values[31].Timestamp);
        Assert.Equal(42f, values[31].MeasureValues[MeasurePointType.Humi][0]);
        // the ten minutes without data are marked by two entries at their borders
        Assert.Equal(34, log.Data.Count);
        Assert.Equal(T0.AddMinutes(28).AddTicks(1), log.Data[29].Timestamp);
        Assert.Equal(second.AddTicks(-1), log.Data[30].Timestamp);
        Assert.True(float.IsPositiveInfinity(log.Data[30].MeasureValues[MeasurePointType.Temp][0]));

        // Clearing the log and reading again into the same object must leave Data empty, so a read
        // does not append to earlier results.
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(device.CreateSpecific<TestDataClearDataLog>()));
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Empty(log.Data);
    }

    [Theory]
    [InlineData(0x05)]
    [InlineData(0x50)]
    public void LanDownloadEndsWhenTheDeviceIsLost(byte command)
    {
        var device = StandIn.Device("lanlogger", out var instrument, out var server);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.ReadIdentify());
        // Three full pages are stored so the download is still running when the watcher fires. The
        // watcher waits for a request with this command whose first data byte is 2, then disposes
        // the server so the read loses its peer during the download.
        instrument.Logs.Store(command).AddRange(new[] { Format5(T0, 29), Format5(T0.AddMinutes(29), 29), Format5(T0.AddMinutes(58), 29) });
        new Thread(() =>
        {
            while (!instrument.Received.ToArray().Any(r => r.Command == command && r.Data[0] == 2)) Thread.Sleep(1);
            server.Dispose();
        }).Start();
        object log = command == 0x05 ? new LogData_LanLogger { From = T0, To = T0.AddDays(1) } : new EventData_LanDevices();
        var read = Task.Run(() => device.Read(log));
        // The 20-second limit turns a hung read into a test failure instead of a stuck run.
        Assert.True(read.Wait(TimeSpan.FromSeconds(20)));
        Assert.NotEqual(PellaRa.Status.NO_ERROR, read.Result);
    }

    [Fact]
    public void LanLoggerDiDownload()
    {
        var device = StandIn.Identified("lanloggerdi", out var instrument);
        instrument.Logs.Store(0x05).Add(Page(240, T0, w =>
        {
            w.Write((byte)0x01);
            w.Write(Seconds(T0.AddSeconds(95)));
            w.Write((byte)0x02);
        }));
        var log = Assert.IsType<LogData_LanLoggerDi>(device.CreateSpecific<LogData>());
        log.From = T0;
        log.To = T0.AddDays(1);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Equal(new[] { T0, T0.AddSeconds(95) }, log.Data.Select(e => e.Timestamp));
        // The state byte 0x01 maps to inputs [1, 0] and 0x02 to [0, 1], one input per bit; the
        // 4-byte time before the second state gives its timestamp.
        Assert.Equal(new[] { 1f, 0f }, log.Data[0].MeasureValues[MeasurePointType.LogicInput]);
        Assert.Equal(new[] { 0f, 1f }, log.Data[1].MeasureValues[MeasurePointType.LogicInput]);

        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(device.CreateSpecific<TestDataClearDataLog>()));
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Empty(log.Data);
    }

    [Fact]
    public void WlanLoggerDownloadInBlocksWithProgress()
    {
        var device = StandIn.Identified("wifilogger", out var instrument);
        // Each 26-byte page is exactly filled by 4 time bytes, a 2-byte interval of 60 and ten
        // 16-bit values. Page p starts 10p minutes after T0, so the four pages join into 40
        // consecutive minutes.
        for (int p = 0; p < 4; p++)
            instrument.Logs.Store(0x05).Add(Page(26, T0.AddMinutes(10 * p), w =>
            {
                w.Write((ushort)60);
                for (int i = 0; i < 10; i++) w.Write((ushort)(400 + 10 * p + i));
            }));
        var log = Assert.IsType<LogData_WlanLogger>(device.CreateSpecific<LogData>());
        log.From = T0;
        log.To = T0.AddMinutes(40);
        var progress = new List<int>();
        device.ProgressEvent += (s, e) => progress.Add(e.Count);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Equal(40, log.Data.Count);
        Assert.Equal(Enumerable.Range(0, 40).Select(i => T0.AddMinutes(i)), log.Data.Select(e => e.Timestamp));
        // The last raw value is 400 + 30 + 9 = 439, read as humidity 43.9, so raw values are
        // divided by 10.
        Assert.Equal(43.9f, log.Data[39].MeasureValues[MeasurePointType.Humi][0], 3);
        Assert.Equal(new[] { 72, 98 }, progress);
    }

    [Fact]
    public void WlanLoggerConfiguration()
    {
        var device = StandIn.Identified("wifilogger", out _);
        var config = Assert.IsType<LogConfig_WlanLogger>(device.CreateSpecific<LogConfigData_WlanLogger>());
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(config));
        Assert.Equal(300, config.Interval);
        config.Interval = 600;
        config.KeyPressDisabled = true;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(config));
        // Reading into a fresh object shows that the interval and key flag were stored by the
        // device, not just kept in config.
        var back = new LogConfig_WlanLogger();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(back));
        Assert.Equal(600, back.Interval);
        Assert.True(back.KeyPressDisabled);
        Assert.Equal(1048576, back.TotalMemory);
    }

    [Fact]
    public void LanEventLog()
    {
        var device = StandIn.Identified("lanlogger", out var instrument);
        // The first entry takes its time from the page header, and each later entry starts with
        // its own 4-byte time. An entry is a 2-byte type plus two 4-byte parameters, and the 0xFF
        // padding up to 238 bytes must yield no further event.
        instrument.Logs.Store(0x50).Add(Page(238, T0, w =>
        {
            w.Write((ushort)EventDataType.Error_Reset);
            w.Write(5u);
            w.Write(0u);
            w.Write(Seconds(T0.AddHours(1)));
            w.Write((ushort)EventDataType.Info_Interval);
            w.Write(60u);
            w.Write(300u);
        }));
        var events = device.CreateSpecific<EventData>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(events));
        Assert.Equal(2, events.Events.Count);
        Assert.IsType<ErrorResetEventDataEntry>(events.Events[0]);
        Assert.Equal(T0, events.Events[0].Timestamp);
        var interval = Assert.IsType<InfoIntervalEventDataEntry>(events.Events[1]);
        Assert.Equal((T0.AddHours(1), 60u, 300u), (interval.Timestamp, interval.Param1, interval.Param2));
    }

    static byte[] Event(DateTime time, EventType type, params byte[] payload)
    {
        // Record layout: 4-byte time, 2-byte type, 1-byte payload length n, then the payload, so
        // each record is 7 + n bytes.
        return BitConverter.GetBytes(Seconds(time)).Concat(BitConverter.GetBytes((ushort)type)).Append((byte)payload.Length).Concat(payload).ToArray();
    }

    [Fact]
    public void EventLogBuildsTypedEvents()
    {
        var device = StandIn.Identified("wifilogger", out var instrument);
        var store = instrument.Logs.Store(0x15);
        for (int i = 0; i < 5; i++)
            store.Add(Event(T0.AddMinutes(i), EventType.LowBatt));
        store.Add(Event(T0.AddMinutes(5), EventType.SensorNotConnected, BitConverter.GetBytes(4711)));
        store.Add(Event(T0.AddMinutes(6), EventType.ProbeConnected));
        store.Add(Event(T0.AddMinutes(7), EventType.EnvironmentTemp, BitConverter.GetBytes(23.5f)));
        // This record lies a day after T0, outside the one-hour window, so only eight of the nine
        // records are expected.
        store.Add(Event(T0.AddDays(1), EventType.DnsError));
        var log = device.CreateSpecific<EventData2>();
        log.FromTime = T0;
        log.ToTime = T0.AddHours(1);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Equal(Enumerable.Range(0, 8).Select(i => T0.AddMinutes(i)), log.DeviceEvents.Select(e => e.Timestamp));
        Assert.Equal("Temp = 23.5", log.DeviceEvents[7].Parameter);
        Assert.IsType<Event_LowBatt>(log.DeviceEvents[0]);
        var sensor = Assert.IsType<Event_SensorNotConnected>(log.DeviceEvents[5]);
        Assert.Equal((EventType.SensorNotConnected, EventLevel.Error, "Serial = 4711"), (sensor.Type, sensor.Level, sensor.Parameter));
        // Levels follow the event type: SensorNotConnected is Error while ProbeConnected is
        // Information.
        Assert.Equal(EventLevel.Information, log.DeviceEvents[6].Level);
    }

    [Fact]
    public void StateLogEntries()
    {
        var device = StandIn.Identified("lanadc", out var instrument);
        var store = instrument.Logs.Store(0x18);
        for (int i = 0; i < 6; i++)
            store.Add(BitConverter.GetBytes(Seconds(T0.AddMinutes(i))).Concat(new byte[] { (byte)WebCommand.SendMeasurement, (byte)i }).Concat(BitConverter.GetBytes((short)(10 * i))).Concat(BitConverter.GetBytes((short)-i)).ToArray());
        // A seventh record, a day later, falls outside the window and is not counted.
        store.Add(BitConverter.GetBytes(Seconds(T0.AddDays(1))).Concat(new byte[] { 0x0D, 0, 1, 0, 2, 0 }).ToArray());
        var log = device.CreateSpecific<StateLog>();
        log.FromTime = T0;
        log.ToTime = T0.AddHours(1);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(log));
        Assert.Equal(6, log.DeviceEvents.Count);
        Assert.Equal((T0.AddMinutes(5), WebCommand.SendMeasurement, (byte)5, (short)50, (short)-5),
            (log.DeviceEvents[5].Timestamp, log.DeviceEvents[5].CommandType, log.DeviceEvents[5].MeasureStatus, log.DeviceEvents[5].Synch, log.DeviceEvents[5].Ping));
    }

    /// <summary>
    /// A record past the window, in the first answer and followed by bytes whose start read as a
    /// time would fall inside the window (2025-04-19/20), is skipped whole.
    /// </summary>
    [Fact]
    public void RecordsPastTheWindowAreSkippedWhole()
    {
        var device = StandIn.Identified("wifilogger", out var instrument);
        var events = instrument.Logs.Store(0x15);
        events.Add(Event(T0, EventType.LowBatt));
        events.Add(Event(T0.AddMinutes(1), EventType.LowBatt));
        // Five payload bytes make this record 4 + 2 + 1 + 5 = 12 bytes, all of which must be
        // stepped over.
        events.Add(Event(T0.AddDays(1), EventType.IpChanged, 104, 10, 0, 1, 1));
        var eventLog = new EventData2 { FromTime = T0.AddYears(-1), ToTime = T0.AddHours(1) };
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(eventLog));
        Assert.Equal(new[] { T0, T0.AddMinutes(1) }, eventLog.DeviceEvents.Select(e => e.Timestamp));

        var adc = StandIn.Identified("lanadc", out var lanAdc);
        var states = lanAdc.Logs.Store(0x18);
        states.Add(BitConverter.GetBytes(Seconds(T0)).Concat(new byte[] { (byte)WebCommand.SendMeasurement, 1, 0, 0, 0, 0 }).ToArray());
        // This record and the next both lie outside the window, leaving only the record at T0.
        states.Add(BitConverter.GetBytes(Seconds(T0.AddDays(1))).Concat(new byte[] { 0x0D, 5, 4, 0x68, 2, 0 }).ToArray());
        states.Add(BitConverter.GetBytes(Seconds(T0.AddDays(2))).Concat(new byte[] { 0x0D, 0, 1, 0, 2, 0 }).ToArray());
        var stateLog = new StateLog { FromTime = T0.AddYears(-1), ToTime = T0.AddHours(1) };
        Assert.Equal(PellaRa.Status.NO_ERROR, adc.Read(stateLog));
        Assert.Equal(T0, Assert.Single(stateLog.DeviceEvents).Timestamp);
    }

    [Fact]
    public void AuditTrailByPage()
    {
        var device = StandIn.Identified("hc2a", out var instrument);
        // The first entry uses the page time, and later ones lead with their own time. Each entry
        // is a 2-byte type, a length byte and that many payload bytes: 4 for the probe serial, 1
        // for a flag, 2 for the interval in seconds, and 8 for two times.
        instrument.Logs.Store(0x47).Add(Page(128, T0, w =>
        {
            w.Write((ushort)AuditTrailType.Error_NoProbe);
            w.Write((byte)4);
            w.Write(61234567u);
            w.Write(Seconds(T0.AddMinutes(3)));
            w.Write((ushort)AuditTrailType.Info_ExtSupply);
            w.Write((byte)1);
            w.Write((byte)1);
            w.Write(Seconds(T0.AddMinutes(4)));
            w.Write((ushort)AuditTrailType.Info_Interval);
            w.Write((byte)2);
            w.Write((ushort)600);
            w.Write(Seconds(T0.AddMinutes(5)));
            w.Write((ushort)AuditTrailType.Info_CalibrationMode);
            w.Write((byte)1);
            w.Write((byte)1);
            foreach (var type in new[] { AuditTrailType.Info_Sync, AuditTrailType.Info_Readout })
            {
                w.Write(Seconds(T0.AddMinutes(6)));
                w.Write((ushort)type);
                w.Write((byte)8);
                w.Write(Seconds(T0.AddDays(-1)));
                w.Write(Seconds(T0));
            }
        }));
        var page = device.CreateSpecific<ReadAuditTrail_Probe>();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(page));
        Assert.Equal(6, page.Events.Count);
        var noProbe = Assert.IsType<ErrorNoProbeAuditTrailDataEntry>(page.Events[0]);
        Assert.Equal("Serial number of the attached probe: 61234567", noProbe.FormatParameter);
        var supply = Assert.IsType<InfoExtSupplyAuditTrailDataEntry>(page.Events[1]);
        Assert.Equal((T0.AddMinutes(3), 1u), (supply.Timestamp, supply.Param1));
        // 600 seconds are formatted as 00:10:00 and the flag as True; the 8-byte time pairs of
        // Sync and Readout become "a -> b" and "a .. b".
        Assert.Equal(new[] { "00:10:00", "True", $"{T0.AddDays(-1)} -> {T0}", $"{T0.AddDays(-1)} .. {T0}" }, page.Events.Skip(2).Select(e => e.FormatParameter));

        // Page(0, …) adds a second, unpadded page holding one Error_Reset entry with no payload,
        // which Page = 1 selects.
        instrument.Logs.Store(0x47).Add(Page(0, T0, w => { w.Write((ushort)AuditTrailType.Error_Reset); w.Write((byte)0); }));
        page.Page = 1;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(page));
        Assert.IsType<ErrorResetAuditTrailDataEntry>(Assert.Single(page.Events));
    }

    static byte[] Answer(byte format, byte[] page) => new[] { format }.Concat(page).ToArray();

    /// <summary>
    /// The first value of the given type for each entry, in entry order.
    /// </summary>
    static List<float> Values(LogData log, MeasurePointType type) => log.Data.Select(e => e.MeasureValues[type][0]).ToList();

    [Fact]
    public void RadioLogPageFormats()
    {
        var mini = new LogData_RfMiniLogger();
        // Format 7 temperatures are (raw - 32767) / 100, so 35267 gives 25 and 30767 gives -20.
        // 0xFFFE decodes as NaN but still takes a minute slot, which puts the third value at T0 +
        // 2 minutes. The 0xFFFF padding adds no values.
        mini.DeserializeReadAnswer(Answer(7, Page(26, T0, w => { w.Write((ushort)60); w.Write((ushort)35267); w.Write((ushort)0xFFFE); w.Write((ushort)30767); })));
        Assert.Equal(new[] { 25f, float.NaN, -20f }, Values(mini, MeasurePointType.Temp));
        Assert.Equal(T0.AddMinutes(2), mini.Data[2].Timestamp);

        var di = new LogData_RfMiniLoggerDi();
        // Format 4 times count seconds from LogDataParser.FORMAT4_STARTDATE, and the top bit of
        // each 32-bit word carries the input state. The first word therefore gives 1 at T0 and the
        // second gives 0 five seconds later.
        uint since2010 = (uint)(T0 - LogDataParser.FORMAT4_STARTDATE).TotalSeconds;
        di.DeserializeReadAnswer(Answer(4, BitConverter.GetBytes(since2010 | 0x80000000).Concat(BitConverter.GetBytes(since2010 + 5)).ToArray()));
        Assert.Equal(new[] { T0, T0.AddSeconds(5) }, di.Data.Select(e => e.Timestamp));
        Assert.Equal(new[] { 1f, 0f }, Values(di, MeasurePointType.LogicInput));

        var adc = new LogData_RfMiniLoggerAdc();
        // Format 10 carries floats; the two 16-bit words after them add no Adc value.
        adc.DeserializeReadAnswer(Answer(10, Page(56, T0, w => { w.Write((ushort)60); w.Write(0f); w.Write(10f); w.Write((ushort)0); w.Write((ushort)65533); })));
        Assert.Equal(new[] { 0f, 10f }, Values(adc, MeasurePointType.Adc));

        var ht = new LogData_RfMiniLoggerIxdalinHT();
        // Format 11 subtracts 32767 and divides by 100, so 4550 gives absolute humidity 45.5 and
        // 2125 gives temperature 21.25.
        ht.DeserializeReadAnswer(Answer(11, Page(54, T0, w => { w.Write((ushort)60); w.Write((ushort)(32767 + 4550)); w.Write((ushort)(32767 + 2125)); })));
        Assert.Equal((45.5f, 21.25f), (ht.Data[0].MeasureValues[MeasurePointType.HumidAbs][0], ht.Data[0].MeasureValues[MeasurePointType.Temp][0]));

        var light = new LogData_RfMiniLoggerLight();
        // Format 9 divides the raw value by 100 and format 12 divides it by 10, so 4550 and 455
        // both decode to 45.5.
        light.DeserializeReadAnswer(Answer(9, Page(26, T0, w => { w.Write((ushort)60); w.Write((ushort)4550); })));
        Assert.Equal(new[] { 45.5f }, Values(light, MeasurePointType.Humi));
        light.DeserializeReadAnswer(Answer(12, Page(26, T0, w => { w.Write((ushort)60); w.Write((ushort)455); })));
        Assert.Equal(new[] { 45.5f }, Values(light, MeasurePointType.Humi));
    }
}

using DeviceStandIn;
using galsaVex.Driver.DeleteLogData;
using galsaVex.Driver.Rf;
using galsaVex.Driver.RfPairToServiceMode;
using galsaVex.Driver.RfSetPairSettings;
using galsaVex.Driver.ResetEnergyCounter;
using galsaVex.Driver.FirmwareUpdate;
using galsaVex.Driver.Identify;
using galsaVex.Driver.Log;
using galsaVex.Driver.Properties;
using galsaVex.Driver.RfUnpair;
using galsaVex.Driver.Status;
using galsaVex.Enums;
using galsaVex.PortDriver;
using galsaVex.Wireless.Driver;
using galsaVex.Wireless.DriverSimple;
using galsaVex.Wireless.PortDriver;
using wDeviceWin.PortDrivers;
using Xunit;

public class RadioTests
{
    /// <summary>
    /// The one logger serial in every test; paired-device lookups, event arguments and init data
    /// all use this value.
    /// </summary>
    const uint Serial = 30000001;

    /// <summary>
    /// The module stand-in on a loopback port, one RfLogger in reach, and a started controller on
    /// channel 102 (AMB8626) or 21 (AMB9625), address 1, network 5.
    /// </summary>
    sealed class Radio
    {
        /// <summary>
        /// Created with port 0; the address the controller connects to is built from Module.Port
        /// afterwards, not from this argument.
        /// </summary>
        public readonly AmberModule Module = new AmberModule().OnTcp(0);
        public readonly RadioLogger Logger;
        public readonly wRfDeviceController Controller;

        public Radio(bool amb9625 = false)
        {
            // The logger gets the same channel as the controller so the module can pass telegrams
            // between them; AMB9625 uses the lower channel range.
            byte channel = amb9625 ? (byte)21 : (byte)102;
            Logger = Module.Add(new RadioLogger(Serial, (byte)DeviceType.RfLoggerOneProbeInput, (ushort)FirmwareID.RfLogger, channel));
            string address = "127.0.0.1:" + Module.Port;
            // Both module types are reached over the same TCP port driver; only the AmbBase
            // subclass differs.
            AmbBase amb = amb9625 ? new Amb9625(typeof(TCP), address) : new Amb8626(typeof(TCP), address);
            Controller = new wRfDeviceController(amb, channel, 1, 5);
            // Start has to succeed before any test step; StartRestartStop shows it has already
            // configured the module by this point, with one reset.
            Assert.True(Controller.Start());
        }

        /// <summary>
        /// The logger as paired before, at address 7.
        /// </summary>
        public wRfDevice PairedDevice()
        {
            // The logger takes net 5 and address 7 without any radio exchange;
            // LiveValuesAndTimeSync later checks that the controller reports address 7.
            Logger.Paired(5, 7);
            // Registers the serial directly, skipping the init handshake that PairALogger
            // exercises.
            Controller.AddSerialAsPairedDevice(Serial);
            return Controller.PairedDevices[Serial];
        }

        /// <summary>
        /// Queues the command and wakes the logger with a sync request, as at its next interval.
        /// </summary>
        public wRfDevice.CommandStatus AtWakeUp(Func<Action<wRfDevice.CommandStatus, object>, wRfDevice.CommandStatus> begin)
        {
            // The callback may fire on another thread, so its status is handed back through this
            // task; TrySetResult ignores any second call.
            var done = new TaskCompletionSource<wRfDevice.CommandStatus>();
            // begin must only queue the command; any other status fails here, before the logger is
            // woken.
            Assert.Equal(wRfDevice.CommandStatus.Enqueued, begin((s, o) => done.TrySetResult(s)));
            // The sync request has to come after the command is queued, or the logger would wake
            // with nothing pending.
            Logger.SendSyncRequest();
            Assert.True(done.Task.Wait(5000));
            return done.Task.Result;
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StartRestartStop(bool amb9625)
    {
        var radio = new Radio(amb9625);
        Assert.True(radio.Controller.Running);
        Assert.Equal((amb9625 ? 21 : 102, 5, 1), (radio.Module.Channel, radio.Module.NetId, radio.Module.Address));
        Assert.Equal(1, radio.Module.Resets);
        // Arguments are address, channel and net, as the next assertion shows: address 2, channel
        // 104 (or 22) and net 6.
        radio.Controller.RestartWithOtherConfig(2, (byte)(amb9625 ? 22 : 104), 6);
        Assert.Equal((amb9625 ? 22 : 104, 6, 2), (radio.Module.Channel, radio.Module.NetId, radio.Module.Address));
        Assert.True(radio.Controller.Running);
        radio.Controller.Stop();
        Assert.False(radio.Controller.Running);
    }

    [Fact]
    public void PairALogger()
    {
        var radio = new Radio();
        // With init responses on, the controller pairs any logger that asks, giving it address 9
        // and interval 300; the net comes from the controller's own net 5.
        radio.Controller.IsResponsingInitRequests = true;
        radio.Controller.ResponseInitAddress = 9;
        radio.Controller.ResponseInitInterval = 300;
        var paired = new TaskCompletionSource<uint>();
        radio.Controller.DevicePaired += (s, serial) => paired.TrySetResult(serial);
        radio.Logger.SendInitRequest((byte)MeasurePointType.Humi, (byte)MeasurePointType.Temp);
        Assert.True(paired.Task.Wait(5000));
        Assert.Equal(Serial, paired.Task.Result);
        // the module confirms the init response to the controller before the logger takes it
        SpinWait.SpinUntil(() => radio.Logger.InitAcknowledged, 5000);
        Assert.True(radio.Logger.InitAcknowledged);
        Assert.Equal((5, 9, 300), (radio.Logger.NetId, radio.Logger.Address, radio.Logger.Interval));
        Assert.Contains(Serial, radio.Controller.PairedDevices.Keys);

        // Re-keys the paired-device dictionary and updates the device's own Serial, leaving only
        // the new key.
        radio.Controller.ChangePairedDeviceSerial(Serial, 30000002);
        Assert.Equal(new uint[] { 30000002 }, radio.Controller.PairedDevices.Keys);
        Assert.Equal(30000002u, radio.Controller.PairedDevices[30000002].Serial);
        radio.Controller.Stop();
        // Stopping the controller also drops every paired device.
        Assert.Empty(radio.Controller.PairedDevices);
    }

    [Fact]
    public void LiveValuesAndTimeSync()
    {
        var radio = new Radio();
        var device = radio.PairedDevice();
        var updated = new TaskCompletionSource<bool>();
        device.MeasurementUpdated += (s, e) => updated.TrySetResult(true);
        var time = new DateTime(2026, 6, 1, 12, 0, 0, DateTimeKind.Utc);
        // The RSSI the module reports for the logger's telegram shows up as the device's signed
        // Rssi.
        radio.Logger.Rssi = -71;
        radio.Logger.SendMeasurement(time, ((byte)MeasurePointType.Humi, 48.5f), ((byte)MeasurePointType.Temp, 23.25f));
        Assert.True(updated.Task.Wait(5000));
        Assert.Equal(48.5f, device.Measure.ValueByType(MeasurePointType.Humi).Value);
        Assert.Equal(23.25f, device.Measure.ValueByType(MeasurePointType.Temp).Value);
        Assert.Equal(((sbyte)-71, (byte)7), (device.Rssi, device.Address));
        SpinWait.SpinUntil(() => radio.Logger.LastSync != null, 5000);
        // The sync time is checked against the current clock, within a minute either way, not
        // against the measurement's time stamp.
        Assert.InRange(radio.Logger.LastSync.Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
    }

    /// <summary>
    /// Unix seconds as four bytes in machine byte order; on a little-endian machine, for example,
    /// epoch plus 90 s gives 90, 0, 0, 0.
    /// </summary>
    static byte[] Seconds(DateTime t) => BitConverter.GetBytes((uint)(t - DateTime.UnixEpoch).TotalSeconds);

    [Fact]
    public void QueuedReadsAndWritesAtWakeUp()
    {
        var radio = new Radio();
        var device = radio.PairedDevice();
        var t0 = new DateTime(2026, 2, 1, 0, 0, 0, DateTimeKind.Utc);
        // Canned answer for command 0x2F. Bytes 0x12, 0x03 read little-endian as firmware 0x0312,
        // which the status and properties assertions expect; three t0 time stamps and eight zero
        // bytes follow.
        radio.Logger.Answers[0x2F] = new byte[] { (byte)DeviceType.RfLoggerOneProbeInput, 1, 0, 6, 0, 0x12, 0x03, 1, 0, 60, 0 }
            .Concat(Seconds(t0)).Concat(Seconds(t0)).Concat(Seconds(t0)).Concat(new byte[8]).ToArray();
        // Canned answer for command 0x0D; bytes 0x60, 0x09 make 0x0960 = 2400, the battery
        // capacity checked before it is rewritten.
        radio.Logger.Answers[0x0D] = new byte[] { 6, 0, 1, 0, 0, 0, 0x60, 0x09, 0x12, 0x03, 200, 0, 3, 0, 1 }.Concat(Seconds(t0)).ToArray();
        // One 240-byte log page: 4 time bytes, a ushort 60, bytes 1 and 2, floats 45 and 21, then
        // 224 bytes of 0xFF.
        radio.Logger.LogPages.Add(new byte[] { 0, 0, 0, 0 }.Concat(BitConverter.GetBytes((ushort)60)).Concat(new byte[] { 1, 2 })
            .Concat(BitConverter.GetBytes(45f)).Concat(BitConverter.GetBytes(21f)).Concat(Enumerable.Repeat((byte)0xFF, 224)).ToArray());
        // Puts t0 into the four leading bytes that the literal left as zeros, so the page falls
        // within the From–To range read below.
        Seconds(t0).CopyTo(radio.Logger.LogPages[0], 0);

        var identify = new IdentifyData();
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginReadObject(identify, cb)));
        Assert.Equal(FirmwareID.RfLogger, identify.FirmwareId);
        // Once the identity is set, CreateSpecific returns the RfLogger variants of each data
        // class, as the IsType checks confirm.
        device.SetIdentify(identify);
        var status = Assert.IsType<StatusData_RfLogger>(device.CreateSpecific<StatusData>());
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginReadObject(status, cb)));
        Assert.Equal((0x0312, t0), (status.FirmwareVersion, status.DeviceTime));
        var props = Assert.IsType<PropertiesData2_RfLogger>(device.CreateSpecific<PropertiesData>());
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginReadObject(props, cb)));
        Assert.Equal(2400, props.BatteryCapacity);
        props.BatteryCapacity = 1800;
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginWriteObject(props, cb)));
        // A fresh object is read back so the check shows what the logger stored, not the values
        // left in props.
        var back = new PropertiesData2_RfLogger();
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginReadObject(back, cb)));
        Assert.Equal((1800, 0x0312), (back.BatteryCapacity, back.FirmwareVersion));
        var log = Assert.IsType<LogData_RfLogger>(device.CreateSpecific<LogData>());
        log.From = t0;
        log.To = t0.AddDays(1);
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginReadObject(log, cb)));
        // The first log record's humidity and temperature come from the two floats in the canned
        // page.
        Assert.Equal(new[] { 45f, 21f }, new[] { log.Data[0].MeasureValues[MeasurePointType.Humi][0], log.Data[0].MeasureValues[MeasurePointType.Temp][0] });

        object[] writes = { new SetRfSettings { Address = 9, NetId = 5, Channel = 104, Intervall = 120 },
            new RfSetPairSettingsData_RfLogger { NetId = 6, Address = 3, Channel = Amb8626Channel.Channel3, Interval = 600, WaitBeforeListenMs = 20, ReceiveDuration10Ms = 5 },
            new RfPairToServiceModeData_RfLogger(), new ResetEnergyCounterData_RfMiniLogger { CounterValue = 70000 }, new DeleteLogDataData_RfLogger(),
            new galsaVex.Driver.CalibrationMode.CalibrationModeData { Enable = true } };
        foreach (object write in writes)
            Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginWriteObject(write, cb)));
        // Skip(6) passes over the identify, status, properties read, properties write, properties
        // read and log read; the remaining codes follow the order of writes.
        Assert.Equal(new byte[] { 0x09, 0x34, 0x30, 0x36, 0x33, 0x17 }, radio.Logger.Commands.Skip(6).Select(c => c.Command));
        // settings: mode, address, net, channel, interval, schedule time (none); pairing: net, address, channel, interval, wait, receive
        Assert.Equal(new[] { new byte[] { 0, 9, 5, 104, 120, 0, 0, 0, 0, 0 }, new byte[] { 6, 3, 106, 0x58, 2, 20, 5 }, new byte[0],
            BitConverter.GetBytes(70000u), new byte[0], new byte[] { 1 } }, radio.Logger.Commands.Skip(6).Select(c => c.Data));
        // The delete command has emptied the logger's stored pages.
        Assert.Empty(radio.Logger.LogPages);

        var raw = new TaskCompletionSource<byte[]>();
        // A raw command, whose callback receives the answer bytes instead of a status.
        Assert.Equal(wRfDevice.CommandStatus.Enqueued, device.BeginCommand(0x00, new byte[0], (s, answer) => raw.TrySetResult(answer)));
        radio.Logger.SendSyncRequest();
        Assert.True(raw.Task.Wait(5000));
        // The answer is passed through unchanged: the logger's canned bytes for command 0x00.
        Assert.Equal(radio.Logger.Answers[0x00], raw.Task.Result);
        // A LAN logger object has no RF encoding, so the call is refused at once instead of being
        // queued.
        Assert.Equal(wRfDevice.CommandStatus.CommandUnkown, device.BeginReadObject(new StatusData_LanLogger(), (s, o) => { }));
    }

    [Fact]
    public void UnpairALogger()
    {
        var radio = new Radio();
        var device = radio.PairedDevice();
        var unpaired = new TaskCompletionSource<uint>();
        radio.Controller.DeviceUnPaired += (s, serial) => unpaired.TrySetResult(serial);
        // After the unpair command completes, the controller removes the device and raises
        // DeviceUnPaired with its serial.
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginWriteObject(new RfUnpairData(), cb)));
        Assert.True(unpaired.Task.Wait(5000));
        Assert.Equal(Serial, unpaired.Task.Result);
        Assert.Empty(radio.Controller.PairedDevices);
        // The logger has gone back to net 0xFF, address 0.
        Assert.Equal((0xFF, 0), (radio.Logger.NetId, radio.Logger.Address));
    }

    [Fact]
    public void RadioFirmwareUpdate()
    {
        var radio = new Radio();
        var device = radio.PairedDevice();
        // 1000 bytes with every seventh byte set to 0xFF, 500 bytes of 0xFF, then 1, 2, 3.
        byte[] image = Enumerable.Range(0, 1000).Select(i => (byte)(i % 7 == 0 ? 0xFF : i)).Concat(Enumerable.Repeat((byte)0xFF, 500)).Concat(new byte[] { 1, 2, 3 }).ToArray();
        // Trailer: the firmware id and its bitwise complement, each as a ushort.
        byte[] withType = image.Concat(BitConverter.GetBytes((ushort)FirmwareID.RfLogger)).Concat(BitConverter.GetBytes(unchecked((ushort)~(ushort)FirmwareID.RfLogger))).ToArray();
        // Two zero bytes in place of the CRC16 make AddFirmware refuse the image.
        Assert.False(radio.Controller.AddFirmware(FirmwareID.RfLogger, withType.Concat(new byte[] { 0, 0 }).ToArray()));
        Assert.True(radio.Controller.AddFirmware(FirmwareID.RfLogger, withType.Concat(BitConverter.GetBytes(CRC16.CalcCRC16(withType))).ToArray()));
        // the mini logger variants share one image
        byte[] mini = image.Concat(BitConverter.GetBytes((ushort)FirmwareID.RfMiniLoggerDi)).Concat(BitConverter.GetBytes(unchecked((ushort)~(ushort)FirmwareID.RfMiniLoggerDi))).ToArray();
        Assert.True(radio.Controller.AddFirmware(FirmwareID.RfMiniLoggerDi, mini.Concat(BitConverter.GetBytes(CRC16.CalcCRC16(mini))).ToArray()));
        // The image added as RfMiniLoggerDi is stored under RfMiniLogger.
        Assert.Equal(new[] { FirmwareID.RfMiniLogger, FirmwareID.RfLogger }, radio.Controller._FirmwareData.Keys.OrderBy(k => k));
        var done = new TaskCompletionSource<bool>();
        radio.Controller.FirmwareUpdateDone += (s, e) => done.TrySetResult(true);
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, radio.AtWakeUp(cb => device.BeginWriteObject(new FirmwareUpdateData_RfLogger_Init(), cb)));
        Assert.True(done.Task.Wait(10000));
        SpinWait.SpinUntil(() => radio.Logger.FirmwareImage != null, 5000);
        // The logger receives only the image, without the id, complement and CRC trailer.
        Assert.Equal(image, radio.Logger.FirmwareImage);
    }

    [Fact]
    public void SimpleController()
    {
        var module = new AmberModule().OnTcp(0);
        var logger = module.Add(new RadioLogger(Serial, (byte)DeviceType.RfLoggerOneProbeInput, (ushort)FirmwareID.RfLogger, 104));
        // The logger sits on channel 104, which Channel2 has to match for telegrams to reach it.
        var controller = new SimplewRfController(typeof(TCP), "127.0.0.1:" + module.Port, Amb8626Channel.Channel2, 1, 5);
        Assert.True(controller.Start());
        controller.SetSyncTimeSource(DateTime.UtcNow);
        var results = new List<object>();
        var done = new TaskCompletionSource<bool>();
        // the application answers each telegram in the read loop, as the device listens right after
        controller.SyncRxEvent += (s, rx) =>
        {
            if (rx.Data[0] == (byte)RfCommand.InitRequest)
            {
                controller.SendInitRequestAck(Serial);
                // Sends address 9 and interval 60 to the logger; the returned true is the first
                // entry of results.
                results.Add(controller.TranceiveDeviceInitData(Serial, 9, 60, 0, 20));
            }
            else if (rx.Data[0] == (byte)RfCommand.SyncRequest)
            {
                var withSync = new SimplePendingCommand { Command = 0x00 };
                results.Add(controller.TranceiveRFCommandWithSync(rx.SourceAddress, withSync));
                var withoutSync = new SimplePendingCommand { Command = 0x00 };
                results.Add(controller.TranceiveRFCommandWithoutSync(rx.SourceAddress, withoutSync));
                // Both exchanges must return the logger's canned answer for command 0x00.
                results.Add(withSync.AnswerData.SequenceEqual(logger.Answers[0x00]) && withoutSync.AnswerData.SequenceEqual(logger.Answers[0x00]));
                // Ends the exchange so the logger can go back to sleep.
                controller.SendSync(rx.SourceAddress);
                done.TrySetResult(true);
            }
        };
        logger.SendInitRequest((byte)MeasurePointType.Temp);
        // The address stays 0 until the init data has arrived, so this waits for the handshake
        // above.
        SpinWait.SpinUntil(() => logger.Address != 0, 5000);
        Assert.True(logger.InitAcknowledged);
        Assert.Equal((9, 5, 60), (logger.Address, logger.NetId, logger.Interval));
        logger.SendSyncRequest();
        Assert.True(done.Task.Wait(5000));
        Assert.Equal(new object[] { true, SimplewRfController.CommandStatus.OK, SimplewRfController.CommandStatus.OK, true }, results);
        // Only the two command exchanges count; the init handshake adds no entry to the logger's
        // commands.
        Assert.Equal(2, logger.Commands.Count);
        controller.Stop();
        Assert.False(controller.Running);
    }

    [Fact]
    public void AsyncControllerOverTcpAsync()
    {
        var module = new AmberModule().OnTcp(0);
        var logger = module.Add(new RadioLogger(Serial, (byte)DeviceType.RfLoggerOneProbeInput, (ushort)FirmwareID.RfLogger, 102));
        var controller = new wRfDeviceControllerAsync(new Amb8626Async(typeof(TCPAsync), "127.0.0.1:" + module.Port), 102, 1, 5);
        // The async controller configures the module on start, just as the synchronous one does.
        Assert.True(controller.Start(CancellationToken.None).Result);
        Assert.Equal((102, 5, 1), (module.Channel, module.NetId, module.Address));
        controller.IsResponsingInitRequests = true;
        controller.ResponseInitAddress = 7;
        var paired = new TaskCompletionSource<uint>();
        controller.DevicePaired += (s, serial) => paired.TrySetResult(serial);
        logger.SendInitRequest((byte)MeasurePointType.Temp);
        Assert.True(paired.Task.Wait(5000));
        Assert.Equal((7, 5), (logger.Address, logger.NetId));
        // a telegram sent beside the running reader loop gets its own reply
        var tx = new Amb8626TxTelegram { TargetAddress = 7, TargetChannel = 102, TargetNetId = 5, Data = new byte[] { 0x00 } };
        var reply = controller.GetAmberModule().TranceiveTelegram(tx, 500, CancellationToken.None).Result;
        // The reply data carries two 0x80 bytes ahead of the logger's canned answer for command
        // 0x00.
        Assert.Equal(new byte[] { 0x80, 0x80 }.Concat(logger.Answers[0x00]), Assert.IsType<Amb8626RxTelegram>(reply).Data);

        var identify = new IdentifyData();
        var read = new TaskCompletionSource<wRfDevice.CommandStatus>();
        // The device paired above is found by serial; its read waits for the sync request sent
        // next.
        controller.PairedDevices[Serial].BeginReadObject(identify, (s, o) => read.TrySetResult(s));
        logger.SendSyncRequest();
        Assert.True(read.Task.Wait(5000));
        Assert.Equal(wRfDevice.CommandStatus.RxComplete, read.Task.Result);
        Assert.Equal(FirmwareID.RfLogger, identify.FirmwareId);
        // Stopping the async controller also empties its paired devices.
        controller.Stop(CancellationToken.None).Wait();
        Assert.False(controller.Running);
        Assert.Empty(controller.PairedDevices);
    }
}

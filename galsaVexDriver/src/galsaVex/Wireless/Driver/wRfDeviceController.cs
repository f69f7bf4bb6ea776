/*
 * Runs the host side of a radio network through an AmbBase module. Start connects and configures
 * the module, then subscribes to its receive and transmit events; Stop clears the device table and
 * disconnects. Each telegram from the synchronous read loop is dispatched by its first byte to
 * measurement, sync request, init request or firmware update handling. A paired device that sends
 * a measurement or sync request gets back either one queued command or a plain time sync. Unknown
 * devices are added only when a responding flag is set. Firmware images registered with
 * AddFirmware are served in parts on request, and pairing, command and measurement results are
 * handed to thread-pool tasks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using galsaVex.Driver;
using galsaVex.Enums;
using galsaVex.Driver.FirmwareUpdate;
using galsaVex.Driver.Measurement;
using galsaVex.Driver.RfInit;
using galsaVex.Driver.RfSync;
using galsaVex.Driver.SyncRequest;
using galsaVex.PortDriver;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Wireless.Driver
{
    /// <summary>
    /// The event args containing the informations about the firmware download process.
    /// </summary>
    public class RfEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the firmware ID.
        /// </summary>
        public FirmwareID FirmwareId { get; set; }
        /// <summary>
        /// Gets or sets the part nr.
        /// </summary>
        public ushort PartNr { get; set; }
        /// <summary>
        /// Gets or sets the rssi value.
        /// </summary>
        public sbyte RSSI { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="RfEventArgs"/> class.
        /// </summary>
        public RfEventArgs() { }

        public RfEventArgs(FirmwareID firmwareId, ushort partNr, sbyte rssi)
        {
            FirmwareId = firmwareId;
            PartNr = partNr;
            RSSI = rssi;
        }
    }

    /// <summary>
    /// The constructor only stores the module and settings, so Start must run before any radio
    /// traffic is handled, and Stop ends it.
    /// </summary>
    public class wRfDeviceController
    {
        /// <summary>
        /// Raised from a thread-pool task with the serial after init or auto-response handling adds
        /// a device; AddSerialAsPairedDevice raises nothing.
        /// </summary>
        public event EventHandler<uint> DevicePaired;
        /// <summary>
        /// Raised from a thread-pool task after a completed Unpair command removes the device.
        /// </summary>
        public event EventHandler<uint> DeviceUnPaired;
        /// <summary>
        /// Forwarded synchronously from the module's asynchronous receive event together with its
        /// timestamp.
        /// </summary>
        public event EventHandler<Tuple<DateTime, Amb8626RxTelegram>> PackageReceived;
        public event EventHandler<Tuple<DateTime, Amb8626TxTelegram>> PackageSent;

        public event EventHandler<RfEventArgs> FirmwareInfosRequested;
        public event EventHandler<RfEventArgs> FirmwarePackageRequested;
        /// <summary>
        /// Reports bytes covered so far and the total image size after each part answer; part 8 of
        /// a 1000-byte image with 120-byte parts gives (1000, 1000).
        /// </summary>
        public event EventHandler<Tuple<int, int>> FirmwarePackageSent;
        /// <summary>
        /// Raised with null event args once the end-update answer has been sent.
        /// </summary>
        public event EventHandler FirmwareUpdateDone;

        /// <summary>
        /// Hands the raw telegram and the decoded test command to listeners; no reply is sent here.
        /// </summary>
        public event EventHandler<Tuple<Amb8626RxTelegram, FirmwareUpdateData_Rf_TestCommand>> FirmwareUpdateTestCommandRequested;

        /// <summary>
        /// Passed as waitBeforeListen in every init reply.
        /// </summary>
        private static readonly byte DEF_WAIT_BEFORE_LISTEN = 0;
        /// <summary>
        /// Passed as receiveDuration10ms in every init reply.
        /// </summary>
        private static readonly byte DEF_REC_DURATION = 20;

        public bool Running
        {
            // Reports false instead of throwing when no module is set.
            get { return _Module?.Running ?? false; }
        }

        /// <summary>
        /// When set, OnInitRequest answers init requests and pairs the requester.
        /// </summary>
        public bool IsResponsingInitRequests { get; set; }
        /// <summary>
        /// When set, a measurement or sync request from an unknown serial adds the device, though
        /// that first telegram gets no reply.
        /// </summary>
        public bool IsResponsingAllDevices { get; set; }

        /// <summary>
        /// Address and interval placed into the init data sent to a device that asked to be
        /// initialised.
        /// </summary>
        public byte ResponseInitAddress { get; set; }
        public ushort ResponseInitInterval { get; set; }

        public string ModulePort
        {
            // Reads through to the module with no null check, unlike Running.
            get { return _Module.PortAddress; }
        }

        public Dictionary<uint, wRfDevice> PairedDevices
        {
            get
            {
                // Returns a snapshot built under the same lock as add and remove; the dictionary
                // is new but the wRfDevice objects are shared with the live table.
                return CopyDeviceDict();
            }
        }

        private AmbBase _Module;
        private byte _Channel;
        private byte _Address;
        private byte _NetId;
        /// <summary>
        /// Embedded in every outgoing sync payload; changed only by SetSynctimeOffset and read
        /// without locking.
        /// </summary>
        private long _SyncTimeOffset;

        /// <summary>
        /// Live device table keyed by serial, changed both by the public methods and by the pairing
        /// logic on the receive path.
        /// </summary>
        private ConcurrentDictionary<uint, wRfDevice> _Devices;

        /// <summary>
        /// Image bytes without their six-byte trailer, keyed by firmware ID; all four mini logger
        /// IDs are stored under RfMiniLogger.
        /// </summary>
        public ConcurrentDictionary<FirmwareID, byte[]> _FirmwareData = new ConcurrentDictionary<FirmwareID, byte[]>();
        /// <summary>
        /// Part size per firmware ID, set to 120 by AddFirmware and replaced by any nonzero part
        /// length a device reports in an info request.
        /// </summary>
        public ConcurrentDictionary<FirmwareID, byte> _FirmwarePartLength = new ConcurrentDictionary<FirmwareID, byte>();

        public wRfDeviceController(AmbBase module, byte channel, byte moduleAddr, byte netId)
        {
            _Devices = new ConcurrentDictionary<uint, wRfDevice>();

            _Module = module;
            _Channel = channel;
            _Address = moduleAddr;
            _NetId = netId;

            _SyncTimeOffset = 0;

            IsResponsingInitRequests = false;
        }

        public AmbBase GetAmberModule()
        {
            return _Module;
        }

        public void AddSerialAsPairedDevice(uint serial)
        {
            // Adds without raising DevicePaired; an existing serial is left as it is.
            _Devices.TryAdd(serial, new wRfDevice(serial));
        }

        public void RemoveSerialFromPairedDevices(uint serial)
        {
            wRfDevice outValue = null;
            // Removes without raising DeviceUnPaired; a missing serial is ignored.
            _Devices.TryRemove(serial, out outValue);
        }

        public void ChangePairedDeviceSerial(uint oldSerial, uint serial)
        {
            wRfDevice dev = null;
            // Moves the same device object to the new key. A missing oldSerial does nothing; if
            // the new serial is already present, TryAdd returns false and the object stays out of
            // the table.
            if (_Devices.TryRemove(oldSerial, out dev))
            {
                dev.SetSerial(serial);
                _Devices.TryAdd(serial, dev);
            }
        }

        public void SetSynctimeOffset(long value)
        {
            _SyncTimeOffset = value;
        }

        public bool AddFirmware(FirmwareID fwId, byte[] updateBytes)
        {
            // Expects the image followed by a six-byte trailer of type, complemented type and CRC,
            // two bytes each. For a 1006-byte input the image is bytes 0 to 999, the type sits at
            // 1000, its complement at 1002 and the CRC at 1004.
            byte[] packetData = new byte[updateBytes.Length - 6];
            Array.Copy(updateBytes, 0, packetData, 0, packetData.Length);

            ushort fwCrc = BitConverter.ToUInt16(updateBytes, packetData.Length + 4);
            // The CRC covers the image plus both type fields, that is, every byte before the
            // stored CRC.
            ushort crc = CRC16.CalcCRC16(updateBytes, 0, packetData.Length + 4);
            if (fwCrc != crc)
            {
                return false;
            }

            ushort type = BitConverter.ToUInt16(updateBytes, packetData.Length + 0);
            // The second field must be the bitwise complement of the first, and the first must
            // equal the caller's ID before the mini logger mapping below.
            ushort ftype = (ushort)~BitConverter.ToUInt16(updateBytes, packetData.Length + 2);
            if (type != ftype || type != (ushort)fwId)
            {
                return false;
            }

            // Mini logger FW IDs has to stay together
            if (fwId == FirmwareID.RfMiniLogger ||
                fwId == FirmwareID.RfMiniLoggerDi ||
                fwId == FirmwareID.RfMiniLoggerLight ||
                fwId == FirmwareID.RfMiniLoggerAdc)
            {
                // Only the storage key changes; the type check above already ran against the
                // caller's ID.
                fwId = FirmwareID.RfMiniLogger;
            }

            byte[] faa;
            // Remove then add replaces any earlier image; the two dictionaries are updated one
            // after the other, not as one atomic step.
            _FirmwareData.TryRemove(fwId, out faa);
            _FirmwareData.TryAdd(fwId, packetData);
            byte fwpl;
            _FirmwarePartLength.TryRemove(fwId, out fwpl);
            _FirmwarePartLength.TryAdd(fwId, 120);

            return true;
        }

        public void ClearAllFirmwares()
        {
            // After clearing, part and info requests find no image and get no answer.
            _FirmwareData.Clear();
            _FirmwarePartLength.Clear();
        }

        public bool Start()
        {
            // Retries once after a 500 ms pause if the first connect and configure fails.
            bool ret = InitModule();
            if (!ret)
            {
                Task.Delay(500).Wait();
                ret = InitModule();
            }

            if (ret)
            {
                // Removing before adding keeps a single subscription per handler when Start is
                // called again on the same module.
                _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
                _Module.SyncRxReadLoopTelegramEvent += OnSyncRx;

                _Module.AsyncRxTelegramEvent -= OnAsyncRx;
                _Module.AsyncRxTelegramEvent += OnAsyncRx;

                _Module.AsyncTxTelegramEvent -= OnAsyncTx;
                _Module.AsyncTxTelegramEvent += OnAsyncTx;
            }
            return ret;
        }

        public void Stop()
        {
            // Devices are dropped without DeviceUnPaired events.
            _Devices.Clear();
            FinalizeModule();
        }

        public void RestartWithOtherConfig(byte address, byte channel, byte netId)
        {
            // The reader is stopped while the module is reconfigured; the result of
            // SetModuleConfig is not checked.
            _Module.StopIncomingReader();
            SetModuleConfig(address, channel, netId);
            _Module.StartIncomingReader();
        }

        private bool InitModule()
        {
            // Disconnect first so an already open connection is closed before reconnecting.
            _Module.Disconnect();
            _Module.Connect();

            bool ret1 = SetModuleConfig(_Address, _Channel, _NetId);
            bool ret2 = _Module.StartIncomingReader();
            // Both steps have already run; the non-short-circuit and only combines their results.
            return ret1 & ret2;
        }

        private bool SetModuleConfig(byte address, byte channel, byte netId)
        {
            // The fields are stored before the write so CheckConfig compares the read-back values
            // with these new settings; they stay changed even if reading the config fails.
            _Address = address;
            _Channel = channel;
            _NetId = netId;

            AmberConfig cfg = _Module.ReadConfig();
            if (cfg == null)
            {
                return false;
            }
            // Defaults are applied first, then only address, channel, net id and sniffer flag are
            // overridden.
            cfg.ApplyDefaultConfig();
            cfg.MacDefaultSrcAddrLsb = _Address;
            cfg.PhyDefaultChannel = _Channel;
            cfg.MacDefaultSrcNetId = _NetId;
            cfg.CfgFlag_Sniffer = false;
            _Module.WriteConfig(cfg);
            // The reset and 100 ms pause come before the read-back, so the check sees the values
            // the module holds after restart.
            _Module.Reset();
            Task.Delay(100).Wait();
            cfg = _Module.ReadConfig();
            return CheckConfig(cfg, false);
        }

        private void FinalizeModule()
        {
            _Module.StopIncomingReader();
            _Module.Disconnect();
            // Only the synchronous receive handler is detached here; Start removes and re-adds all
            // three handlers on its next run.
            _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
        }

        /// <summary>
        /// Returns true only when channel, address, net id and sniffer flag all match the expected
        /// values; a null config fails.
        /// </summary>
        private bool CheckConfig(AmberConfig cfg, bool sniffer)
        {
            if (cfg == null)
            {
                return false;
            }
            if (cfg.PhyDefaultChannel != _Channel)
            {
                return false;
            }
            if (cfg.MacDefaultSrcAddrLsb != _Address)
            {
                return false;
            }
            if (cfg.MacDefaultSrcNetId != _NetId)
            {
                return false;
            }
            if (cfg.CfgFlag_Sniffer != sniffer)
            {
                return false;
            }
            return true;
        }

        private void AddDevice(wRfDevice device)
        {
            // Locking the dictionary object pairs with CopyDeviceDict, so a snapshot is never
            // taken between the add and the queuing of the event.
            lock (_Devices)
            {
                _Devices.TryAdd(device.Serial, device);
                // The event runs later on a thread-pool task, so listeners may see it after
                // further telegrams are handled.
                AsyncDevicePaired(device.Serial);
            }
        }

        private void RemoveDevice(uint serial)
        {
            lock (_Devices)
            {
                wRfDevice outValue = null;
                _Devices.TryRemove(serial, out outValue);
                AsyncDeviceUnpaired(serial);
            }
        }
        private Dictionary<uint, wRfDevice> CopyDeviceDict()
        {
            lock (_Devices)
            {
                return _Devices.ToDictionary(d => d.Key, d => d.Value);
            }
        }

        private void OnSyncRx(object sender, Amb8626RxTelegramEventArgs e)
        {
            Amb8626RxTelegram rx = e.Rx;
            // The first data byte selects the command and the rest is its payload; Data must hold
            // at least that byte, and unknown commands fall through the switch with no reply.
            RfCommand command = (RfCommand)rx.Data[0];
            byte[] cmdData = new byte[rx.Data.Length - 1];
            Array.Copy(rx.Data, 1, cmdData, 0, cmdData.Length);

            switch (command)
            {
                case RfCommand.UpdateMeasurement:
                    MeasurementData_Rf md = new MeasurementData_Rf();
                    md.DeserializeReadAnswer(cmdData);
                    OnIncomingMeasurement(rx, md);
                    break;
                case RfCommand.SyncRequest:
                    SyncRequestData_Rf srd = new SyncRequestData_Rf();
                    srd.DeserializeReadAnswer(cmdData);
                    OnIncomingSyncRequest(rx, srd);
                    break;
                case RfCommand.InitRequest:
                    RfInitRequestData ird = new RfInitRequestData();
                    ird.DeserializeReadAnswer(cmdData);
                    OnInitRequest(rx, ird);
                    break;

                case RfCommand.FirmwareUpdate:
                    OnFirmwareUpdate(rx, cmdData);
                    break;
            }
        }

        private void OnInitRequest(Amb8626RxTelegram rx, RfInitRequestData ird)
        {
            // Does nothing unless init responding is on; because of the waits below, the exchange
            // takes over a second before this handler returns.
            if (IsResponsingInitRequests)
            {
                Task.Delay(50).Wait();
                SendInitRequestAck(ird.Serial);

                Task.Delay(1000).Wait();

                byte addr = ResponseInitAddress;
                ushort interval = ResponseInitInterval;
                byte waitBeforeListen = DEF_WAIT_BEFORE_LISTEN;
                byte receiveDuration10ms = DEF_REC_DURATION;

                SendInit(ird.Serial, addr, interval, waitBeforeListen, receiveDuration10ms);

                // Any frame received within 100 ms counts as the confirmation; with none, the init
                // is sent once more, so at most two init telegrams go out.
                Amb8626RxBase rxNext = _Module.Receive(100);
                if (rxNext == null)
                {
                    SendInit(ird.Serial, addr, interval, waitBeforeListen, receiveDuration10ms);
                    rxNext = _Module.Receive(100);
                }

                if (rxNext != null)
                {
                    wRfDevice device = null;
                    // A device already in the table is kept and no second DevicePaired is raised.
                    if (!_Devices.TryGetValue(ird.Serial, out device))
                    {
                        device = new wRfDevice(ird.Serial);
                        AddDevice(device);
                    }
                }
            }
        }


        private void SendInitRequestAck(uint serial)
        {
            // The payload is sync data, marker byte 1 and then this ack with WaitInitSeconds 120,
            // sent to address 0 and net id 0xFF rather than to the requester's address.
            RfInitRequestAckData initRequestAck = new RfInitRequestAckData();
            initRequestAck.Serial = serial;
            initRequestAck.WaitInitSeconds = 120;

            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = 0,
                TargetChannel = _Channel,
                TargetNetId = 0xFF,
                Data = Concat(
                    new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(),
                    new byte[] { 1 },
                    initRequestAck.SerializeWriteParameter())
            };

            _Module.SendTelegram(tx);
        }

        private void SendInit(uint serial, byte address, ushort intervall, byte waitBeforeListen, byte receiveDuration10ms)
        {

            // Uses the ack's framing with marker byte 2; the controller's own channel and net id
            // are sent along with the address, interval and timing passed in.
            RfInitData rfInitData = new RfInitData();
            rfInitData.Serial = serial;
            rfInitData.Address = address;
            rfInitData.Channel = _Channel;
            rfInitData.NetId = _NetId;
            rfInitData.Interval = intervall;
            rfInitData.WaitBeforeListenMs = waitBeforeListen;
            rfInitData.ReceiveDuration10Ms = receiveDuration10ms;

            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = 0,
                TargetChannel = _Channel,
                TargetNetId = 0xFF,
                Data = Concat(
                    new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(),
                    new byte[] { 2 },
                    rfInitData.SerializeWriteParameter())
            };

            _Module.SendTelegram(tx);
        }

        private void OnIncomingMeasurement(Amb8626RxTelegram rx, MeasurementData_Rf meas)
        {
            wRfDevice device = null;
            // A known serial first gets its reply, then its measurement, RSSI and source address
            // are stored on a thread-pool task; an unknown serial's measurement is dropped even
            // when the device is added.
            if (_Devices.TryGetValue(meas.Serial, out device))
            {
                ProcessPairedDevice(rx, device, meas.ProtocolVersion);
                AsyncUpdateMeasurement(device, meas, rx.Rssi, rx.SourceAddress);
            }
            else
            {
                if (IsResponsingAllDevices)
                {
                    device = new wRfDevice(meas.Serial);
                    AddDevice(device);
                }
            }
        }

        private void OnIncomingSyncRequest(Amb8626RxTelegram rx, SyncRequestData_Rf syncReq)
        {
            wRfDevice device = null;
            // Same pairing rules as for measurements, but nothing is stored on the device.
            if (_Devices.TryGetValue(syncReq.Serial, out device))
            {
                ProcessPairedDevice(rx, device, syncReq.ProtocolVersion);
            }
            else
            {
                if (IsResponsingAllDevices)
                {
                    device = new wRfDevice(syncReq.Serial);
                    AddDevice(device);
                }
            }
        }

        private void ProcessPairedDevice(Amb8626RxTelegram rx, wRfDevice dev, int format)
        {
            PendingCommand cmd = null;
            // At most one queued command goes back per incoming telegram; with an empty queue a
            // plain sync is sent to the sender's address instead.
            if (dev.PendingCommands.TryDequeue(out cmd))
            {
                SendCommandAndSync(rx, cmd, format, dev.Serial);

                // The loop body runs once, since every path ends in a break.
                while (true)
                {
                    wRfDevice.CommandStatus res = ReceiveCommandAnswer(cmd);
                    if (res == wRfDevice.CommandStatus.RxComplete)
                    {
                        AsyncCommandCallback(res, cmd);
                        // A completed Unpair drops the device and raises DeviceUnPaired.
                        if (cmd.CommandType == RfCommand.Unpair)
                        {
                            RemoveDevice(dev.Serial);
                            break;
                        }
                    }
                    else
                    {
                        // A failed attempt costs one retry and the command returns to the end of
                        // the queue for the next telegram; with Retry 2 the command is tried three
                        // times, and the third failure goes to the callback.
                        cmd.Retry -= 1;
                        if (cmd.Retry < 0)
                        {
                            AsyncCommandCallback(res, cmd);
                            break;
                        }
                        else
                        {
                            dev.PendingCommands.Enqueue(cmd);
                        }
                    }
                    break;
                }
            }
            else
            {
                SendSync(rx.SourceAddress);
            }
        }

        private void SendSync(byte addr)
        {
            // Replies on the controller's own net id and does not wait for the module's response
            // to the send.
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = addr,
                TargetChannel = _Channel,
                TargetNetId = _NetId,
                Data = new RfSyncData(_SyncTimeOffset).SerializeWriteParameter()
            };
            _Module.SendTelegramIgnoreModuleResponse(tx);
        }

        private void SendCommandAndSync(Amb8626RxTelegram rx, PendingCommand cmd, int format, uint serial)
        {
            // Answers the sender's address and net id, with the command, protocol version and
            // serial encoded into the sync payload.
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = rx.SourceAddress,
                TargetChannel = _Channel,
                TargetNetId = rx.SourceNetId,
                Data = new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(cmd, format, serial)
            };
            _Module.SendTelegram(tx);
        }

        private wRfDevice.CommandStatus ReceiveCommandAnswer(PendingCommand cmd)
        {
            // Collects a possibly multi-telegram answer within one 750 ms window that starts
            // before the first receive.
            List<Amb8626RxTelegram> multiAnswer = new List<Amb8626RxTelegram>();

            Amb8626RxBase rx = null;
            wRfDevice.CommandStatus cmdStatus = wRfDevice.CommandStatus.RxIncomplete;
            var timeStamp = Environment.TickCount;

            do
            {
                // Each wait uses only what remains of the window; 200 ms after the start, the next
                // receive waits 550 ms.
                int remain = 750 - (Environment.TickCount - timeStamp);
                rx = _Module.Receive(remain);
                if (rx is Amb8626RxTelegram answer)
                {
                    byte responseCmd = answer.Data[0];
                    byte responseStatus = answer.Data[1];
                    // An answer must echo the command with bit 0x80 set; any other command byte
                    // ends with RxError.
                    if (responseCmd == (cmd.Command | 0x80))
                    {
                        // The low seven status bits give the telegram's index and must match the
                        // count collected so far; statuses 0x00, 0x01, 0x82 complete the answer,
                        // while 0x00 followed by 0x02 is an error.
                        if ((responseStatus & 0x7F) == multiAnswer.Count)
                        {
                            multiAnswer.Add(answer);
                        }
                        else
                        {
                            cmdStatus = wRfDevice.CommandStatus.RxError;
                            break;
                        }

                        if ((responseStatus & 0x80) == 0x80) //last telegram
                        {
                            cmdStatus = wRfDevice.CommandStatus.RxComplete;
                            break;
                        }
                    }
                    else
                    {
                        cmdStatus = wRfDevice.CommandStatus.RxError;
                        break;
                    }
                }
                else
                {
                    // A null or non-telegram result from Receive counts as a timeout; if the loop
                    // ends through its condition instead, the status stays RxIncomplete.
                    cmdStatus = wRfDevice.CommandStatus.RxTimeout;
                    break;
                }
            }
            while (!Ticks.TimedOut(timeStamp, 750));

            // Only a complete answer sets AnswerData, built from each telegram's data after its
            // first two bytes, in arrival order.
            if (cmdStatus == wRfDevice.CommandStatus.RxComplete)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (Amb8626RxTelegram at in multiAnswer)
                    {
                        ms.Write(at.Data, 2, at.Data.Length - 2);  //skip command and status byte
                    }
                    cmd.AnswerData = ms.ToArray();
                }
            }
            return cmdStatus;
        }

        private void OnFirmwareUpdate(Amb8626RxTelegram rx, byte[] rfData)
        {
            // rfData is the payload after the command byte; its first byte picks the firmware
            // step, and values without a case are ignored.
            byte sCommand = rfData[0];
            byte[] fwCommandData = new byte[rfData.Length - 1];
            Array.Copy(rfData, 1, fwCommandData, 0, fwCommandData.Length);

            switch (sCommand)
            {
                case 2:
                    FirmwareUpdateData_Rf_UpdateInfo ui = new FirmwareUpdateData_Rf_UpdateInfo();
                    ui.DeserializeReadAnswer(fwCommandData);

                    byte[] firmwareBytes = null;
                    // Without a stored image for the ID no answer is sent, but
                    // FirmwareInfosRequested is still raised.
                    if (_FirmwareData.TryGetValue(ui.FirmwareId, out firmwareBytes))
                    {
                        if (ui.PartLength > 0)
                        {
                            // A nonzero part length from the device replaces the stored one;
                            // TryUpdate succeeds only if the value is unchanged since it was read.
                            _FirmwarePartLength.TryUpdate(ui.FirmwareId, ui.PartLength, _FirmwarePartLength[ui.FirmwareId]);
                        }
                        byte localPartLength = _FirmwarePartLength[ui.FirmwareId];
                        // The part count rounds up; 1000 bytes with 120-byte parts gives 9, and
                        // the last part holds 40 bytes.
                        ui.PartCount = (ushort)Math.Ceiling(firmwareBytes.Length / (double)localPartLength);
                        SendFwUpdateResponse(rx, 128, ui);
                    }
                    FirmwareInfosRequested?.Invoke(this, new RfEventArgs(ui.FirmwareId, 0, rx.Rssi));
                    break;
                case 3:
                    FirmwareUpdateData_Rf_DataPart dp = new FirmwareUpdateData_Rf_DataPart();
                    dp.DeserializeReadAnswer(fwCommandData);

                    FirmwarePackageRequested?.Invoke(this, new RfEventArgs(dp.FirmwareId, dp.PartNr, rx.Rssi));

                    byte[] fwData = null;
                    if (_FirmwareData.TryGetValue(dp.FirmwareId, out fwData))
                    {
                        byte localPartLength = _FirmwarePartLength[dp.FirmwareId];
                        // A zero part size or a part number past the image end sends nothing; the
                        // request event has already been raised.
                        if (localPartLength == 0 || dp.PartNr * localPartLength >= fwData.Length)
                        {
                            break;
                        }
                        // The last part may be short; part 8 of a 1000-byte image starts at 960
                        // and copies 40 bytes.
                        int copyPartLength = Math.Min(localPartLength, fwData.Length - (dp.PartNr * localPartLength));
                        byte[] dataPart = new byte[copyPartLength];
                        Array.Copy(fwData, dp.PartNr * localPartLength, dataPart, 0, copyPartLength);

                        int i = 0;
                        // A part made only of 0xFF bytes starts a run; i counts that part and each
                        // following full-size all-0xFF part.
                        if (dataPart.IsAllFF())
                        {
                            i++;
                            while (true)
                            {
                                // Stops once the rest from part PartNr + i fits in one part, so
                                // the final part never joins the run; with 1000 bytes and 120-byte
                                // parts the run reaches part 7 at most.
                                if (fwData.Length - ((dp.PartNr + i) * localPartLength) <= localPartLength)
                                {
                                    break;
                                }

                                byte[] part = new byte[localPartLength];
                                Array.Copy(fwData, (dp.PartNr + i) * localPartLength, part, 0, localPartLength);
                                if (!part.IsAllFF())
                                {
                                    break;
                                }

                                i++;
                            }
                        }

                        if (i == 0)
                        {
                            dp.ModeFFFF = false;
                            dp.Data = dataPart;
                            SendFwUpdateResponse(rx, 128, dp);

                            int total = fwData.Length;
                            int copied = Math.Min(total, (dp.PartNr + 1) * localPartLength);
                            FirmwarePackageSent?.Invoke(this, Tuple.Create<int, int>(copied, total));
                        }
                        else
                        {
                            // Instead of data, the reply sets ModeFFFF and puts the run length in
                            // PartNr, and progress covers the whole run; if parts 2 to 4 are all
                            // 0xFF, PartNr becomes 3 and copied is 600.
                            ushort pnr = dp.PartNr;

                            dp.ModeFFFF = true;
                            dp.PartNr = (ushort)i;
                            SendFwUpdateResponse(rx, 128, dp);

                            int total = fwData.Length;
                            int copied = Math.Min(total, (pnr + dp.PartNr) * localPartLength);
                            FirmwarePackageSent?.Invoke(this, Tuple.Create<int, int>(copied, total));
                        }
                    }
                    break;
                case 4:
                    FirmwareUpdateData_Rf_EndUpdate eu = new FirmwareUpdateData_Rf_EndUpdate();
                    // The end answer carries a new end-update record, and listeners learn of
                    // completion only after it is sent.
                    SendFwUpdateResponse(rx, 128, eu);

                    FirmwareUpdateDone?.Invoke(this, null);
                    break;
                case 5:
                    FirmwareUpdateData_Rf_TestCommand tc = new FirmwareUpdateData_Rf_TestCommand();
                    tc.DeserializeReadAnswer(fwCommandData);

                    FirmwareUpdateTestCommandRequested?.Invoke(this, Tuple.Create(rx, tc));
                    break;
            }
        }

        private void SendFwUpdateResponse(Amb8626RxTelegram rx, byte status, FirmwareUpdateData_Rf cmd)
        {
            // Each firmware reply goes to the requester's address and net id, with the bytes 169
            // and status ahead of the serialized record; every caller here passes status 128.
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = rx.SourceAddress,
                TargetChannel = _Channel,
                TargetNetId = rx.SourceNetId,
                Data = Concat(
                    new byte[] { 169, status },
                    cmd.SerializeWriteParameter())
            };
            _Module.SendTelegram(tx);
        }

        private byte[] Concat(params byte[][] inArr)
        {
            // Sums the lengths first, then copies each array at a running offset; an empty
            // argument list yields an empty array.
            int offset = 0;
            int totalLength = 0;
            foreach (byte[] a in inArr)
            {
                totalLength += a.Length;
            }

            byte[] ret = new byte[totalLength];
            foreach (byte[] b in inArr)
            {
                b.CopyTo(ret, offset);
                offset += b.Length;
            }
            return ret;
        }

        private void AsyncDevicePaired(uint serial)
        {
            // These helpers run listeners and callbacks on the thread pool, so the receive path
            // does not wait for them and their relative order is not fixed.
            Task.Run(() => { DevicePaired?.Invoke(this, serial); });
        }

        private void AsyncDeviceUnpaired(uint serial)
        {
            Task.Run(() => { DeviceUnPaired?.Invoke(this, serial); });
        }

        private void AsyncCommandCallback(wRfDevice.CommandStatus res, PendingCommand cmd)
        {
            // Callback receives the final status and the command, whose AnswerData is filled only
            // on RxComplete.
            Task.Run(() => { cmd.Callback(res, cmd); });
        }

        private void AsyncUpdateMeasurement(wRfDevice dev, MeasurementData_Rf meas, int rssi, byte addr)
        {
            Task.Run(() =>
            {
                // rssi arrives widened from the telegram's signed byte, so the conversion back
                // always fits.
                dev.SetRssi(Convert.ToSByte(rssi));
                dev.SetAddress(addr);
                dev.SetMeasurement(meas);
            });
        }

        private void OnAsyncRx(object sender, Amb8626RxTelegramEventArgs e)
        {
            // Runs synchronously inside the module's event, so a slow PackageReceived listener
            // holds up that event.
            PackageReceived?.Invoke(this, new Tuple<DateTime, Amb8626RxTelegram>(e.Timestamp, e.Rx));
        }

        private void OnAsyncTx(object sender, Amb8626TxTelegramEventArgs e)
        {
            PackageSent?.Invoke(this, new Tuple<DateTime, Amb8626TxTelegram>(e.Timestamp, e.Tx));
        }
    }

}

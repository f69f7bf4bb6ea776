/*
 * Runs a radio module through AmbBaseAsync and serves the wireless devices that talk to it. Start
 * configures the module, retrying once, and subscribes to its receive events. From then on, each
 * telegram from the module's synchronous read loop enters OnSyncRx, which dispatches on its first
 * data byte to measurement, sync request, init request or firmware update handling. Known devices
 * are kept in a concurrent dictionary keyed by serial, and each message from one is answered with
 * either its next queued PendingCommand or a plain sync telegram. Firmware images registered with
 * AddFirmware are served part by part on request. The handlers block the read-loop thread while
 * they send and receive, and the pairing, command-result and measurement updates run on the thread
 * pool.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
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
    public class wRfDeviceControllerAsync
    {
        public event EventHandler<uint> DevicePaired;
        public event EventHandler<uint> DeviceUnPaired;
        public event EventHandler<Tuple<DateTime, Amb8626RxTelegram>> PackageReceived;
        public event EventHandler<Tuple<DateTime, Amb8626TxTelegram>> PackageSent;


        //--------------------------------------------------------------------
        // Own Events

        public event EventHandler<FirmwareUpdateProgressEventArgs> FirmwareUpdateProgress;
        /// <summary>
        /// Raised synchronously on the read-loop thread. No reply is sent for a test command, so
        /// any answer is up to the handler.
        /// </summary>
        public event EventHandler<Tuple<Amb8626RxTelegram, FirmwareUpdateData_Rf_TestCommand>> FirmwareUpdateTestCommandRequested;



        public class FirmwareUpdateProgressEventArgs : EventArgs
        {
            public byte SourceAddress { get; }
            public sbyte RSSI { get; }

            public FirmwareID FirmwareId { get; }
            public bool IsInfoRequest { get; }
            public bool IsEndRequest { get; }
            public int PartNr { get; }
            public int PartMax { get; }

            /// <summary>
            /// Info requests report 0 and end requests report 100. Otherwise the value is
            /// PartNr/PartMax in percent, clamped to 0..100. The divisor is at least 0.1, so
            /// PartMax 0 cannot divide by zero. Example: PartNr 600 and PartMax 1000 give 60.
            /// PartNr 0 and PartMax 0 give 0 / 0.1 = 0.
            /// </summary>
            public decimal ProgressPercent
            {
                get
                {
                    if (IsInfoRequest)
                    {
                        return 0;
                    }
                    else if (IsEndRequest)
                    {
                        return 100;
                    }
                    else
                    {
                        return Math.Min(Math.Max(((decimal)PartNr / Math.Max((decimal)PartMax, 0.1M)) * 100.0M, 0.0M), 100.0M);
                    }
                }
            }

            public FirmwareUpdateProgressEventArgs(byte sourceAddress, sbyte rssi, FirmwareID firmwareId, bool isInfoRequest, bool isEndRequest, int partNr, int partMax)
            {
                SourceAddress = sourceAddress;
                RSSI = rssi;
                FirmwareId = firmwareId;
                IsInfoRequest = isInfoRequest;
                IsEndRequest = isEndRequest;
                PartNr = partNr;
                PartMax = partMax;
            }
        }



        /// <summary>
        /// Wait and receive-duration values placed into every init telegram sent while answering an
        /// init request.
        /// </summary>
        const byte DEF_WAIT_BEFORE_LISTEN = 0;
        const byte DEF_REC_DURATION = 20;

        /// <summary>
        /// Format byte written between the sync data and the payload, so an init-request ack and
        /// init data can be told apart in the same telegram layout.
        /// </summary>
        const byte SYNC_FORMAT_INIT_REQUEST_ACK = 1;
        const byte SYNC_FORMAT_INIT_DATA = 2;

        /// <summary>
        /// The first byte of every firmware reply is this value. The other constants are the
        /// sub-command ids, read from the first payload byte after the RfCommand byte.
        /// </summary>
        const byte FW_UPDATE_COMMAND = 0xA9;
        const byte FW_UPDATE_INFO = 2;
        const byte FW_UPDATE_DATA_PART = 3;
        const byte FW_UPDATE_END = 4;
        const byte FW_UPDATE_TEST_COMMAND = 5;

        AmbBaseAsync _Module;
        byte _Channel;
        byte _Address;
        byte _NetId;
        /// <summary>
        /// Serialized into every RfSyncData sent, including the sync data placed in front of
        /// commands and init telegrams.
        /// </summary>
        long _SyncTimeOffset;
        ConcurrentDictionary<UInt32, wRfDevice> _Devices;

        /// <summary>
        /// Firmware bodies without their 6-byte trailer, keyed by id. All RfMiniLogger variants
        /// share the RfMiniLogger key.
        /// </summary>
        public ConcurrentDictionary<FirmwareID, byte[]> _FirmwareData;
        /// <summary>
        /// Bytes per firmware part for each id. It starts at 120 and is replaced when an info
        /// request brings a non-zero part length.
        /// </summary>
        public ConcurrentDictionary<FirmwareID, byte> _FirmwarePartLength;

        /// <summary>
        /// False when no module is set.
        /// </summary>
        public bool Running => this._Module?.Running ?? false;

        /// <summary>
        /// When false, init requests are read but get no answer and pair nothing.
        /// </summary>
        public bool IsResponsingInitRequests { get; set; }
        /// <summary>
        /// When true, measurements and sync requests from unknown serials add those serials as
        /// devices, without any reply to that telegram.
        /// </summary>
        public bool IsResponsingAllDevices { get; set; }

        /// <summary>
        /// Address and interval handed to a device in the init telegram while answering its init
        /// request.
        /// </summary>
        public byte ResponseInitAddress { get; set; }
        public UInt16 ResponseInitInterval { get; set; }

        public string ModulePort { get { return this._Module.PortAddress; } }

        public wRfDeviceControllerAsync(AmbBaseAsync module, byte channel, byte moduleAddr, byte netId)
        {
            _Devices = new ConcurrentDictionary<uint, wRfDevice>();

            _FirmwareData = new ConcurrentDictionary<FirmwareID, byte[]>();
            _FirmwarePartLength = new ConcurrentDictionary<FirmwareID, byte>();

            _Module = module;
            _Channel = channel;
            _Address = moduleAddr;
            _NetId = netId;
            _SyncTimeOffset = 0;

            IsResponsingInitRequests = false;
        }

        public AmbBaseAsync GetAmberModule() => _Module;

        /// <summary>
        /// Adds without raising DevicePaired, unlike pairing through radio traffic. A serial
        /// already present is left as it is.
        /// </summary>
        public void AddSerialAsPairedDevice(uint serial)
        {
            _Devices.TryAdd(serial, new wRfDevice(serial));
        }

        public void RemoveSerialFromPairedDevices(uint serial)
        {
            wRfDevice d = null;
            _Devices.TryRemove(serial, out d);
            // if unsucessful all is okay
        }

        /// <summary>
        /// Does nothing if oldSerial is unknown. If the new serial is already present, TryAdd keeps
        /// the existing entry and the moved device is not stored again.
        /// </summary>
        public void ChangePairedDeviceSerial(uint oldSerial, uint serial)
        {
            wRfDevice d = null;
            if (_Devices.TryRemove(oldSerial, out d))
            {
                d.SetSerial(serial);
                _Devices.TryAdd(serial, d);
            }
        }

        /// <summary>
        /// Each read builds a new dictionary. Adding or removing entries in it does not change the
        /// controller, but the wRfDevice values are the same objects.
        /// </summary>
        public Dictionary<UInt32, wRfDevice> PairedDevices { get { return CopyDeviceDict(); } }

        public void SetSynctimeOffset(long value)
        {
            _SyncTimeOffset = value;
        }

        /// <summary>
        /// Expected layout: firmware body, then a 16-bit id, its bitwise complement, and a CRC16
        /// over everything before the CRC, with values read through BitConverter. Example: a
        /// 1006-byte file gives a 1000-byte body, the id at 1000, the complement at 1002, and a CRC
        /// at 1004 covering bytes 0..1003. An input shorter than 6 bytes makes the array size
        /// negative, which throws.
        /// </summary>
        public bool AddFirmware(FirmwareID fwId, byte[] updateBytes)
        {
            byte[] firmwareData = new byte[updateBytes.Length - 6];
            System.Array.Copy(updateBytes, 0, firmwareData, 0, firmwareData.Length);

            UInt16 crcFromFile = BitConverter.ToUInt16(updateBytes, firmwareData.Length + 4);
            UInt16 crc = CRC16.CalcCRC16(updateBytes, 0, firmwareData.Length + 4);
            if (crcFromFile != crc)
            {
                return false;
            }

            UInt16 id = BitConverter.ToUInt16(updateBytes, (int)firmwareData.Length);
            UInt16 id2 = (UInt16)~BitConverter.ToUInt16(updateBytes, firmwareData.Length + 2);
            // Both copies of the id must agree and match the requested fwId, otherwise nothing is
            // stored.
            if ((id != id2) || id != (UInt16)fwId)
            {
                return false;
            }

            if (fwId == FirmwareID.RfMiniLogger || (fwId >= FirmwareID.RfMiniLoggerDi && fwId <= FirmwareID.RfMiniLoggerAdc))
            {
                fwId = FirmwareID.RfMiniLogger;
            }


            // Remove then add replaces an existing image for the same id. The part length is reset
            // to 120 with it.
            byte[] data;
            _FirmwareData.TryRemove(fwId, out data);
            _FirmwareData.TryAdd(fwId, firmwareData);

            byte partLen;
            _FirmwarePartLength.TryRemove(fwId, out partLen);
            _FirmwarePartLength.TryAdd(fwId, 120);

            return true;
        }

        public void ClearAllFirmwares()
        {
            _FirmwareData.Clear();
            _FirmwarePartLength.Clear();
        }

        /// <summary>
        /// A failed first initialization is retried once after 500 ms.
        /// </summary>
        public async Task<bool> Start(CancellationToken cancellationToken)
        {
            bool res = await InitModule(cancellationToken);
            if (!res)
            {
                // workaround
                await Task.Delay(500);
                res = await InitModule(cancellationToken);
            }


            if (res)
            {
                // Each handler is removed before it is added, so calling Start again does not
                // subscribe it twice.
                _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
                _Module.SyncRxReadLoopTelegramEvent += OnSyncRx;

                _Module.AsyncRxTelegramEvent -= OnAsyncRx;
                _Module.AsyncRxTelegramEvent += OnAsyncRx;

                _Module.AsyncTxTelegramEvent -= OnAsyncTx;
                _Module.AsyncTxTelegramEvent += OnAsyncTx;
            }

            return res;
        }

        /// <summary>
        /// Forgets all devices and their pending commands before disconnecting, without raising
        /// DeviceUnPaired.
        /// </summary>
        public async Task Stop(CancellationToken cancellationToken)
        {
            this._Devices.Clear();

            await FinalizeModule(cancellationToken);
        }

        /// <summary>
        /// The incoming reader is paused during reconfiguration and restarted afterwards whatever
        /// SetModuleConfig returns. The stored address, channel and net id take the new values
        /// before the module is touched.
        /// </summary>
        public async Task RestartWithOtherConfig(byte address, byte channel, byte netId, CancellationToken cancellationToken)
        {
            this._Module.StopIncomingReader();

            await SetModuleConfig(address, channel, netId, cancellationToken);

            this._Module.StartIncomingReader();
        }

        async Task<bool> InitModule(CancellationToken cancellationToken)
        {
            // Disconnecting first means a fresh connection is made even if one is already open.
            await _Module.Disconnect(cancellationToken);
            await _Module.Connect(cancellationToken);

            bool resSet = await SetModuleConfig(_Address, _Channel, _NetId, cancellationToken);
            bool resStart = _Module.StartIncomingReader(); // direct config check after setting is pointless, because incoming telegrams react immediatly on wrong configuration

            return resSet && resStart;
        }

        /// <summary>
        /// The fields are overwritten before anything is read, so they hold the new values even
        /// when the function returns false. CheckConfig then compares the module's read-back config
        /// against them.
        /// </summary>
        async Task<bool> SetModuleConfig(byte address, byte channel, byte netId, CancellationToken cancellationToken)
        {
            _Address = address;
            _Channel = channel;
            _NetId = netId;
            AmberConfig cfg;

            cfg = await _Module.ReadConfig(cancellationToken);
            if (cfg == null)
            {
                return false;
            }
            // Defaults are applied first and the three network values set on top, so any other
            // field the module held is replaced by its default.
            cfg.ApplyDefaultConfig();
            cfg.MacDefaultSrcAddrLsb = _Address;
            cfg.PhyDefaultChannel = _Channel;
            cfg.MacDefaultSrcNetId = _NetId;
            cfg.CfgFlag_Sniffer = false; // sniffer removed, because needs no config
            // config is okay now
            await _Module.WriteConfig(cfg, cancellationToken);

            // reset module
            await _Module.Reset(cancellationToken);
            // The configuration is read back only after the reset and a 100 ms pause. The result
            // therefore reflects what the module kept, not what was written.
            await Task.Delay(100);

            cfg = await _Module.ReadConfig(cancellationToken);
            bool resConfig = CheckConfig(cfg, false);

            return resConfig;
        }

        /// <summary>
        /// True only if cfg is not null and its channel, source address, net id and sniffer flag
        /// equal the stored values and the given sniffer flag.
        /// </summary>
        bool CheckConfig(AmberConfig cfg, bool sniffer)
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

        /// <summary>
        /// Only OnSyncRx is unsubscribed here. The async handlers stay attached until Start
        /// replaces them.
        /// </summary>
        async Task FinalizeModule(CancellationToken cancellationToken)
        {
            _Module.StopIncomingReader();
            await _Module.Disconnect(cancellationToken);

            _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
        }




        /// <summary>
        /// The lock keeps a CopyDeviceDict snapshot from running between the insert and the event.
        /// The paired event is raised whether or not the serial was already present.
        /// </summary>
        void AddDevice(wRfDevice device)
        {
            lock (_Devices)
            {
                _Devices.TryAdd(device.Serial, device);

                AsyncDevicePaired(device.Serial);
            }
        }

        /// <summary>
        /// DeviceUnPaired is raised even if the serial was not in the dictionary.
        /// </summary>
        void RemoveDevice(uint serial)
        {
            lock (_Devices)
            {
                wRfDevice dev = null;
                _Devices.TryRemove(serial, out dev);

                AsyncDeviceUnpaired(serial);
            }
        }

        Dictionary<UInt32, wRfDevice> CopyDeviceDict()
        {
            lock (_Devices)
            {
                return _Devices.ToDictionary<KeyValuePair<uint, wRfDevice>, uint, wRfDevice>(d => d.Key, d => d.Value);
            }
        }

        /// <summary>
        /// Data[0] holds the RfCommand and the rest is its payload. An empty Data array throws on
        /// the index, and unlisted commands are ignored.
        /// </summary>
        void OnSyncRx(object sender, Amb8626RxTelegramEventArgs e)
        {
            Amb8626RxTelegram t = e.Rx;

            RfCommand cmdId = (RfCommand)t.Data[0];
            Byte[] cmdData = new byte[t.Data.Length - 1];
            Array.Copy(t.Data, 1, cmdData, 0, cmdData.Length);


            switch (cmdId)
            {
                case RfCommand.UpdateMeasurement:
                    MeasurementData_Rf meas = new MeasurementData_Rf();
                    meas.DeserializeReadAnswer(cmdData);
                    OnIncomingMeasurement(t, meas);
                    break;

                case RfCommand.SyncRequest:
                    SyncRequestData_Rf syncReq = new SyncRequestData_Rf();
                    syncReq.DeserializeReadAnswer(cmdData);
                    OnIncomingSyncRequest(t, syncReq);
                    break;

                case RfCommand.InitRequest: // important to do also otherwise SendInit will not work
                    RfInitRequestData initReq = new RfInitRequestData();
                    initReq.DeserializeReadAnswer(cmdData);
                    OnInitRequest(t, initReq);
                    break;

                case RfCommand.FirmwareUpdate:
                    OnFirmwareUpdate(t, cmdData);
                    break;
            }
        }

        /// <summary>
        /// Runs on the read-loop thread and blocks it for about 1.05 s plus the receive waits.
        /// Sequence: wait 50 ms, send the ack, wait 1000 ms, send init, then wait up to 100 ms for
        /// anything from the module, resending init once if nothing arrives.
        /// </summary>
        void OnInitRequest(Amb8626RxTelegram rx, RfInitRequestData ird)
        {
            if (IsResponsingInitRequests)
            { 
                Task.Delay(50).GetAwaiter().GetResult();
                SendInitRequestAck(ird.Serial);
                Task.Delay(1000).GetAwaiter().GetResult();

                byte addr = ResponseInitAddress;
                UInt16 interv = ResponseInitInterval;

                byte tsGap = DEF_WAIT_BEFORE_LISTEN;
                byte duration = DEF_REC_DURATION;


                SendInit(ird.Serial, addr, interv, tsGap, duration);

                // wait for answer and resend if timeout
                Amb8626RxBase r = _Module.Receive(100, CancellationToken.None).GetAwaiter().GetResult();
                if (r == null)
                {
                    SendInit(ird.Serial, addr, interv, tsGap, duration);
                    r = _Module.Receive(100, CancellationToken.None).GetAwaiter().GetResult();
                }

                // Any received item counts as the device's answer, and its content is not checked.
                // A serial that is already known is not added again.
                if (r != null)
                {
                    wRfDevice dev = null;
                    if (!_Devices.TryGetValue(ird.Serial, out dev))
                    {
                        dev = new wRfDevice(ird.Serial);
                        AddDevice(dev);
                    }
                }


            }
        }

        /// <summary>
        /// The payload is sync data, format byte 1, then the ack with the device serial and a 120
        /// second wait. It goes to address 0 on net id 0xFF rather than to a device address.
        /// </summary>
        void SendInitRequestAck(uint serial)
        {
            RfInitRequestAckData data = new RfInitRequestAckData();
            data.Serial = serial;
            data.WaitInitSeconds = 120;
            Amb8626TxTelegram tx = new Amb8626TxTelegram();
            tx.TargetAddress = 0;
            tx.TargetChannel = _Channel;
            tx.TargetNetId = 0xFF;
            tx.Data = Concat(new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(), new byte[] { SYNC_FORMAT_INIT_REQUEST_ACK }, data.SerializeWriteParameter());
            _Module.SendTelegram(tx, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Same layout as the ack, but with format byte 2. The init data carries the controller's
        /// current channel and net id, along with the address and interval chosen by the caller.
        /// </summary>
        void SendInit(uint serial, byte address, UInt16 intervall, byte waitBeforeListen, byte receiveDuration10ms)
        {
            RfInitData data = new RfInitData();
            data.Serial = serial;
            data.Address = address;
            data.Channel = _Channel;
            data.NetId = _NetId;
            data.Interval = intervall;
            data.WaitBeforeListenMs = waitBeforeListen;
            data.ReceiveDuration10Ms = receiveDuration10ms;
            Amb8626TxTelegram tx = new Amb8626TxTelegram();
            tx.TargetAddress = 0;
            tx.TargetChannel = _Channel;
            tx.TargetNetId = 0xFF;
            tx.Data = Concat(new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(), new byte[] { SYNC_FORMAT_INIT_DATA }, data.SerializeWriteParameter());
            _Module.SendTelegram(tx, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// For a known device, the pending command or sync is answered before the measurement
        /// update is queued. A measurement from an unknown serial is dropped even when the serial
        /// gets added.
        /// </summary>
        void OnIncomingMeasurement(Amb8626RxTelegram rx, MeasurementData_Rf meas)
        {
            wRfDevice dev = null;
            if (_Devices.TryGetValue(meas.Serial, out dev))
            {
                ProcessPairedDevice(rx, dev, meas.ProtocolVersion);
                AsyncUpdateMeasurement(dev, meas, rx.Rssi, rx.SourceAddress);
            }
            else
            {
                if (IsResponsingAllDevices)
                {
                    dev = new wRfDevice(meas.Serial);
                    AddDevice(dev);
                }
            }
        }

        void OnIncomingSyncRequest(Amb8626RxTelegram rx, SyncRequestData_Rf syncReq)
        {
            wRfDevice dev = null;
            if (_Devices.TryGetValue(syncReq.Serial, out dev))
            {
                ProcessPairedDevice(rx, dev, syncReq.ProtocolVersion);
            }
            else
            {
                if (IsResponsingAllDevices)
                {
                    dev = new wRfDevice(syncReq.Serial);
                    AddDevice(dev);
                }
            }
        }

        /// <summary>
        /// At most one pending command is handled per incoming telegram. A failed command goes to
        /// the back of the queue, so it can swap order with other queued commands. Example with
        /// Retry 2: failures leave 1 and then 0 and requeue each time; the third failure gives -1
        /// and reports that failure's status, so the command is tried three times in all.
        /// </summary>
        void ProcessPairedDevice(Amb8626RxTelegram rx, wRfDevice dev, int format)
        {
            PendingCommand cmd = null;

            if (dev.PendingCommands.TryDequeue(out cmd))
            {
                SendCommandAndSync(rx, cmd, format, dev.Serial);
                wRfDevice.CommandStatus res = ReceiveCommandAnswer(cmd);
                if (res == wRfDevice.CommandStatus.RxComplete)
                {
                    AsyncCommandCallback(res, cmd);
                    if (cmd.CommandType == RfCommand.Unpair)
                    {
                        // The device is removed only after an Unpair command has been fully
                        // answered.
                        RemoveDevice(dev.Serial);
                    }
                }
                else
                {
                    cmd.Retry--;
                    if (cmd.Retry >= 0)
                    {
                        dev.PendingCommands.Enqueue(cmd);
                    }
                    else
                    {
                        AsyncCommandCallback(res, cmd);
                    }
                }
            }
            else
            {
                // With nothing queued, the device still gets a sync telegram at its source
                // address.
                SendSync(rx.SourceAddress).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Uses the controller's net id and the send variant that ignores the module response.
        /// Commands, by contrast, reply on the sender's net id.
        /// </summary>
        async Task SendSync(byte addr, CancellationToken cancellationToken = default)
        {
            RfSyncData syncData = new RfSyncData(_SyncTimeOffset);
            Amb8626TxTelegram tx = new Amb8626TxTelegram();
            tx.TargetAddress = addr;
            tx.TargetChannel = _Channel;
            tx.TargetNetId = _NetId;
            tx.Data = syncData.SerializeWriteParameter();
            await _Module.SendTelegramIgnoreModuleResponse(tx, cancellationToken);
        }

        void SendCommandAndSync(Amb8626RxTelegram rx, PendingCommand cmd, int format, uint serial)
        {

            RfSyncData syncData = new RfSyncData(_SyncTimeOffset);
            Amb8626TxTelegram tx = new Amb8626TxTelegram();
            tx.TargetAddress = rx.SourceAddress;
            tx.TargetChannel = _Channel;
            tx.TargetNetId = rx.SourceNetId;


            // The command and the device's protocol version and serial are serialized together
            // with the sync data into a single telegram.
            tx.Data = syncData.SerializeWriteParameter(cmd, format, serial);
            _Module.SendTelegram(tx, CancellationToken.None).GetAwaiter().GetResult();

        }

        /// <summary>
        /// Collects answer packets within 750 ms of the start, and each Receive gets only the time
        /// left. Each packet must have Data[0] equal to the command id with bit 0x80 set. Data[1]
        /// carries the packet index in its low 7 bits, counting 0, 1, 2 in order, and its 0x80 bit
        /// marks the last packet. Example: packets with Data[1] 0x00 and then 0x81 complete a
        /// two-packet answer.
        /// </summary>
        wRfDevice.CommandStatus ReceiveCommandAnswer(PendingCommand cmd)
        {
           
            List<Amb8626RxTelegram> cmdPackages = new List<Amb8626RxTelegram>();
            Amb8626RxBase rx = null;

            wRfDevice.CommandStatus cmdStatus = wRfDevice.CommandStatus.RxIncomplete;

            int ts = Environment.TickCount;
            do
            {
                int sc = 750 - (Environment.TickCount - ts);
                rx = _Module.Receive(sc, CancellationToken.None).GetAwaiter().GetResult();

                if (rx != null)
                {
                    if (rx is Amb8626RxTelegram)
                    {
                        Amb8626RxTelegram amb = rx as Amb8626RxTelegram;
                        byte rxAck = amb.Data[0];
                        byte rxPackageIndexField = amb.Data[1];

                        if (rxAck == (cmd.Command | 0x80))
                        {

                            // A skipped or repeated index ends reception with RxError, and earlier
                            // packets are discarded.
                            if ((rxPackageIndexField & 0x7F) == cmdPackages.Count)
                            {
                                cmdPackages.Add(amb);
                            }
                            else
                            {
                                cmdStatus = wRfDevice.CommandStatus.RxError;
                                break;
                            }

                            if ((rxPackageIndexField & 0x80) != 0x80)
                            {
                                continue;
                            }
                            else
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
                        cmdStatus = wRfDevice.CommandStatus.RxTimeout;
                        break;
                    }
                }
                else
                {
                    cmdStatus = wRfDevice.CommandStatus.RxTimeout;
                    break;
                }

            } while (!Ticks.TimedOut(ts, 750));

            // If the window runs out before any break, the status stays RxIncomplete and no answer
            // data is set.
            if (cmdStatus == wRfDevice.CommandStatus.RxComplete)
            {
                using (MemoryStream strm = new MemoryStream())
                {
                    foreach (Amb8626RxTelegram p in cmdPackages)
                    {
                        // The two header bytes of each packet are dropped and the payloads are
                        // joined in index order to form AnswerData.
                        strm.Write(p.Data, 2, p.Data.Length - 2);
                    }
                    cmd.AnswerData = strm.ToArray();
                }
            }

            return cmdStatus;
        }

        /// <summary>
        /// rfData[0] is the firmware sub-command and the rest is its payload. Every reply sent here
        /// uses status 0x80.
        /// </summary>
        void OnFirmwareUpdate(Amb8626RxTelegram rx, byte[] rfData)
        {
            byte cmdId = rfData[0];
            byte[] cmdData = new byte[rfData.Length - 1];
            Array.Copy(rfData, 1, cmdData, 0, cmdData.Length);


            switch (cmdId)
            {
                case FW_UPDATE_INFO:
                    FirmwareUpdateData_Rf_UpdateInfo infReq = new FirmwareUpdateData_Rf_UpdateInfo();
                    infReq.DeserializeReadAnswer(cmdData);
                    byte[] fwData = null;
                    if (_FirmwareData.TryGetValue(infReq.FirmwareId, out fwData))
                    {
                        // A non-zero part length from the device replaces the stored one. The
                        // current value is read first so TryUpdate's comparison matches.
                        if (infReq.PartLength > 0)
                        {
                            _FirmwarePartLength.TryUpdate(infReq.FirmwareId, infReq.PartLength, _FirmwarePartLength[infReq.FirmwareId]);
                        }
                        byte partLen = _FirmwarePartLength[infReq.FirmwareId];
                        // Example: a 1000-byte image with 120-byte parts gives ceiling(8.33) = 9
                        // parts.
                        infReq.PartCount = (ushort)Math.Ceiling((double)fwData.Length / (double)partLen);
                        SendFwUpdateResponse(rx, 0x80, infReq);
                    }
                    // Raised even when no image is stored for the requested id, in which case no
                    // reply was sent.
                    FirmwareUpdateProgress?.Invoke(this, new FirmwareUpdateProgressEventArgs(rx.SourceAddress, rx.Rssi, infReq.FirmwareId, true, false, 0, 0));
                    break;

                case FW_UPDATE_DATA_PART:
                    FirmwareUpdateData_Rf_DataPart partReq = new FirmwareUpdateData_Rf_DataPart();
                    partReq.DeserializeReadAnswer(cmdData);
                    byte[] fileData = null;


                    if (_FirmwareData.TryGetValue(partReq.FirmwareId, out fileData))
                    {
                        byte partLen2 = _FirmwarePartLength[partReq.FirmwareId];
                        // A zero part length or a start offset at or past the end sends no reply
                        // and raises no event.
                        if (partLen2 == 0 || partReq.PartNr * partLen2 >= fileData.Length)
                        {
                            break;
                        }
                        // Only the last part can be shorter. Example: 1000 bytes in 120-byte
                        // parts, part 8 starts at 960 and has 40 bytes.
                        int len = Math.Min((int)partLen2, fileData.Length - (partReq.PartNr * partLen2));
                        byte[] data = new byte[len];
                        Array.Copy(fileData, partReq.PartNr * partLen2, data, 0, len);

                        int numberOfFFPart = 0;
                        if (data.IsAllFF())
                        {
                            numberOfFFPart++;
                            // Counts following full parts that are also all 0xFF. A part is
                            // checked only while more than one part length remains from its start,
                            // so the final part is never counted. Example with 1000 bytes and
                            // 120-byte parts: part 7 at 840 has 160 bytes left and is checked,
                            // while part 8 at 960 has 40 left and is not.
                            while (fileData.Length - ((partReq.PartNr + numberOfFFPart) * partLen2) > partLen2)
                            {
                                byte[] data2 = new byte[partLen2];
                                Array.Copy(fileData, (partReq.PartNr + numberOfFFPart) * partLen2, data2, 0, partLen2);
                                if (!data2.IsAllFF())
                                {
                                    break;
                                }
                                numberOfFFPart++;
                            }
                        }


                        int prog = 0;
                        int progMax = 0;
                        if (numberOfFFPart == 0)
                        {
                            partReq.ModeFFFF = false;
                            partReq.Data = data;
                            SendFwUpdateResponse(rx, 0x80, partReq);
                            progMax = fileData.Length;
                            prog = Math.Min(progMax, (partReq.PartNr + 1) * partLen2);
                        }
                        else
                        {
                            // In 0xFF mode, PartNr is reused to carry how many consecutive parts
                            // are all 0xFF, and no data is sent. The original index is kept for
                            // the progress value.
                            var ptr = partReq.PartNr;
                            partReq.ModeFFFF = true;
                            partReq.PartNr = (ushort)(numberOfFFPart);
                            SendFwUpdateResponse(rx, 0x80, partReq);


                            progMax = fileData.Length;
                            // Example: 120-byte parts, with part 2 and the two parts after it all
                            // 0xFF, give a count of 3 and progress (2 + 3) * 120 = 600 bytes.
                            prog = Math.Min(progMax, (ptr + partReq.PartNr) * partLen2);

                        }
                        FirmwareUpdateProgress?.Invoke(this, new FirmwareUpdateProgressEventArgs(rx.SourceAddress, rx.Rssi, partReq.FirmwareId, false, false, prog, progMax));
                    }
                    break;

                case FW_UPDATE_END:
                    FirmwareUpdateData_Rf_EndUpdate endReq = new FirmwareUpdateData_Rf_EndUpdate();
                    // The end request's payload is not parsed, so the progress event carries
                    // FirmwareID.Unkown and a full 1/1 part count.
                    SendFwUpdateResponse(rx, 0x80, endReq);
                    FirmwareUpdateProgress?.Invoke(this, new FirmwareUpdateProgressEventArgs(rx.SourceAddress, rx.Rssi, FirmwareID.Unkown, false, true, 1, 1));
                    break;

                case FW_UPDATE_TEST_COMMAND:
                    FirmwareUpdateData_Rf_TestCommand testReq = new FirmwareUpdateData_Rf_TestCommand();
                    testReq.DeserializeReadAnswer(cmdData);
                    FirmwareUpdateTestCommandRequested?.Invoke(this, Tuple.Create(rx, testReq));
                    break;
            }
        }

        void SendFwUpdateResponse(Amb8626RxTelegram rx, byte status, FirmwareUpdateData_Rf cmd)
        {
            Amb8626TxTelegram tx = new Amb8626TxTelegram();
            tx.TargetAddress = rx.SourceAddress;
            tx.TargetChannel = _Channel;
            tx.TargetNetId = rx.SourceNetId;
            // Telegram data is the firmware command byte, the status byte, and then the serialized
            // command.
            tx.Data = Concat(new byte[] { FW_UPDATE_COMMAND, status }, cmd.SerializeWriteParameter());

            _Module.SendTelegram(tx, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The first pass sums the lengths so the result is allocated once, and the second pass
        /// copies each array at its running offset. A null element throws.
        /// </summary>
        byte[] Concat(params byte[][] inArr)
        {
            int off = 0;
            int gesLen = 0;

            foreach (var arr in inArr)
            {
                gesLen = gesLen + arr.Length;
            }

            byte[] result = new byte[gesLen];

            foreach (var arr in inArr)
            {
                arr.CopyTo(result, off);
                off = off + arr.Length;
            }

            return result;
        }

        /// <summary>
        /// These helpers run on the thread pool so handlers and device updates do not hold up the
        /// read loop. Their order relative to each other is therefore not fixed.
        /// </summary>
        void AsyncDevicePaired(uint serial) => Task.Run(() => DevicePaired?.Invoke(this, serial));
        void AsyncDeviceUnpaired(uint serial) => Task.Run(() => DeviceUnPaired?.Invoke(this, serial));
        void AsyncCommandCallback(wRfDevice.CommandStatus res, PendingCommand cmd) => Task.Run(() => cmd.Callback(res, cmd));
        /// <summary>
        /// Convert.ToSByte throws for an rssi outside -128..127, and that exception stays inside
        /// the task.
        /// </summary>
        void AsyncUpdateMeasurement(wRfDevice dev, MeasurementData_Rf meas, int rssi, byte addr) => Task.Run(() => { dev.SetRssi(Convert.ToSByte(rssi)); dev.SetAddress(addr); dev.SetMeasurement(meas); });
        /// <summary>
        /// Forwards the module's receive and send notifications with their timestamps, on the
        /// module's calling thread.
        /// </summary>
        void OnAsyncRx(object sender, Amb8626RxTelegramEventArgs e) => PackageReceived?.Invoke(this, Tuple.Create(e.Timestamp, e.Rx));
        void OnAsyncTx(object sender, Amb8626TxTelegramEventArgs e) => PackageSent?.Invoke(this, Tuple.Create(e.Timestamp, e.Tx));
    }
}

/*
 * Links one module object to a set of paired wireless devices: it configures the module, answers
 * the init, sync and measurement telegrams the devices send, delivers queued commands, and serves
 * stored firmware images piece by piece. Start configures the module and then subscribes OnSyncRx,
 * which dispatches each received telegram on its first data byte to the init, measurement, sync or
 * firmware handlers. Those handlers and the public methods share the _Devices dictionary keyed by
 * serial, and the firmware handlers share _FirmwareData and _FirmwarePartLength filled by
 * AddFirmware. Replies are sent from the receive handler itself, several after blocking delays,
 * while pairing, command and measurement notifications are pushed to the thread pool so
 * subscribers never run inside that handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using galsaVex.Driver.RfInit;
using galsaVex.Driver.RfSync;
using galsaVex.Driver.SyncRequest;
using galsaVex.Driver.Measurement;
using galsaVex.Driver.FirmwareUpdate;
using galsaVex.PortDriver;
using galsaVex.Wireless.PortDriver;
using galsaVex.Enums;
using System.IO;

namespace galsaVex.Wireless.Driver {
    public class wRfDeviceController2 {
		// ---- readonly -----------------------
		private static readonly byte DEF_WAIT_BEFORE_LISTEN = 0;
		/// <summary>
		/// Sent unchanged as the receive-duration field of every init telegram built by
		/// OnInitRequest.
		/// </summary>
		private static readonly byte DEF_REC_DURATION = 15;

		// ---- Device -------------------------
		protected AmbBase _Module;
		/// <summary>
		/// These three start as the constructor values, are rewritten by SetModuleConfig868 or
		/// SetModuleConfig915, and are compared against the configuration read back from the
		/// module.
		/// </summary>
		protected byte _Channel;
		protected byte _Address;
		protected byte _NetId;
		/// <summary>
		/// Serialized through RfSyncData at the front of every init, sync and command telegram; it
		/// stays 0 until SetSynctimeOffset is called.
		/// </summary>
		private long _SyncTimeOffset;
		
		/// <summary>
		/// The entries hold shared wRfDevice objects whose pending-command queues are drained in
		/// ProcessPairedDevice; AddDevice, RemoveDevice and CopyDeviceDict also lock on this
		/// instance, but the other accesses rely only on the dictionary's own concurrency.
		/// </summary>
		private ConcurrentDictionary<uint, wRfDevice> _Devices;

		// ---- Firmware Update -----------------------
		public ConcurrentDictionary<FirmwareID, byte[]> _FirmwareData;
		/// <summary>
		/// Bytes per firmware data part for each id; AddFirmware sets 120, and an UpdateInfo
		/// request with a nonzero PartLength replaces that value.
		/// </summary>
		public ConcurrentDictionary<FirmwareID, byte> _FirmwarePartLength;

		// ---- Events -------------------------
		public event EventHandler<uint> DevicePaired;
		public event EventHandler<uint> DeviceUnPaired;
		/// <summary>
		/// PackageReceived and PackageSent are raised synchronously from the module's asynchronous
		/// rx and tx events, together with the module's timestamp.
		/// </summary>
		public event EventHandler<Tuple<DateTime, Amb8626RxTelegram>> PackageReceived;
		public event EventHandler<Tuple<DateTime, Amb8626TxTelegram>> PackageSent;

		public event EventHandler<FirmwareID> FirmwareInfosRequested;
		/// <summary>
		/// The tuple carries the number of image bytes covered so far and the total stored length,
		/// both computed in OnFirmwareUpdate.
		/// </summary>
		public event EventHandler<Tuple<int, int>> FirmwarePackageSent;
		public event EventHandler FirmwareUpdateDone;
		public event EventHandler<Tuple<Amb8626RxTelegram, FirmwareUpdateData_Rf_TestCommand>> FirmwareUpdateTestCommandRequested;

		// ---- Properties ---------------------
		public bool Running { get { return _Module?.Running ?? false; } }
		/// <summary>
		/// While false, OnInitRequest ignores init requests entirely, so nothing is sent and no
		/// device is paired.
		/// </summary>
		public bool IsResponsingInitRequests { get; set; }
		/// <summary>
		/// When true, a measurement or sync request from an unknown serial pairs that serial; the
		/// telegram that triggered it gets no reply.
		/// </summary>
		public bool IsResponsingAllDevices { get; set; }
		/// <summary>
		/// ResponseInitAddress and ResponseInitInterval are copied into every RfInitData that
		/// OnInitRequest sends.
		/// </summary>
		public byte ResponseInitAddress { get; set; }
		public ushort ResponseInitInterval { get; set; }
		public string ModulePort { get { return _Module.PortAddress; } }
		/// <summary>
		/// Each read builds a new dictionary, so adding or removing entries in it does not change
		/// the controller, although the wRfDevice objects inside are the same references.
		/// </summary>
		public Dictionary<uint, wRfDevice> PairedDevices { get { return CopyDeviceDict(); } }

		// ---- Constructor --------------------
		public wRfDeviceController2(AmbBase module, byte channel, byte moduleAddr, byte netId) {
			// The constructor only stores values and does not touch the module; Start has to run
			// before anything is received.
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

		// ---- Public methods -----------------
		public AmbBase GetAmberModule() {
			return _Module;
		}

        /// <summary>
        /// manually adds a paired device serial to the controller object
        /// </summary>
        public void AddSerialAsPairedDevice(uint serial) {
			// TryAdd keeps an existing entry for the same serial, and no DevicePaired event is
			// raised here, unlike in AddDevice.
			_Devices.TryAdd(serial, new wRfDevice(serial));
		}

        /// <summary>
        /// manually removes a paired device serial from the controller object
        /// </summary>
        public void RemoveSerialFromPairedDevices(uint serial) {
			wRfDevice dev = null;
			// An unknown serial is a no-op; no DeviceUnPaired event is raised.
			_Devices.TryRemove(serial, out dev);
		}

        /// <summary>
        /// adds or removes devices to change the serial number of a paired object
		/// will remove paired devices if existent, and will add the device with the new serial again
        /// </summary>
        public void ChangePairedDeviceSerial(uint oldSerial, uint serial) {
			wRfDevice dev = null;
			// Nothing changes when oldSerial is absent; if the new serial is already taken, TryAdd
			// leaves the existing entry in place.
			if (_Devices.TryRemove(oldSerial, out dev)) {
				_Devices.TryAdd(serial, dev);
			}
		}

        /// <summary>
        /// this method sets the offset, to calculate a timestamp directly from a sync request.
        /// helfpul, because devices will be in a awake state after waking up by sending a sync request
        /// </summary>
        public void SetSynctimeOffset(long value) {
			_SyncTimeOffset = value;
		}

        /// <summary>
        /// this method adds a firmware update to the controller object.
		/// firmware updates will be active till the averall update is done.
		/// all active updates can be removed by the ClearAllFirmwares method
        /// </summary>
        public bool AddFirmware(FirmwareID fwId, byte[] updateBytes) {
			// The blob is laid out as image bytes, a 2-byte id, the same id complemented, then a
			// 2-byte CRC; a 1006-byte blob gives 1000 image bytes, the id at offset 1000, the
			// complement at 1002 and the CRC at 1004. Inputs shorter than 6 bytes make this array
			// size negative and throw.
			byte[] fwData = new byte[updateBytes.Length - 6];
			Array.Copy(updateBytes, 0, fwData, 0, fwData.Length);
			ushort crc = BitConverter.ToUInt16(updateBytes, fwData.Length + 4);
			//check CRC16 of fw
			ushort crcCalc = CRC16.CalcCRC16(updateBytes, 0, fwData.Length + 4);
			if (crc != crcCalc){
				return false;
			}
			//check id bytes in firmware blob vs fwId
			ushort idI1 = BitConverter.ToUInt16(updateBytes, fwData.Length);
			// Complementing the second word lets it be compared directly, so an id of 3 must be
			// stored as 0x0003 followed by 0xFFFC.
			ushort idI2 = (ushort)~BitConverter.ToUInt16(updateBytes, fwData.Length + 2);
			if (idI1 != idI2 || idI1 != (ushort)fwId){
				return false;
			}

			//no constraint for midis
			if (fwId == FirmwareID.RfMiniLogger || (ushort)fwId >= 7 && (ushort)fwId <= 9) {
				fwId = FirmwareID.RfMiniLogger;
			}

			byte[] removedFw = null;
			this._FirmwareData.TryRemove(fwId, out removedFw);
			// The whole blob, trailer included, is stored and served, so part counts and progress
			// include those 6 bytes.
			_FirmwareData.TryAdd(fwId, updateBytes);
			byte byteDummy = 0;
			this._FirmwarePartLength.TryRemove(fwId, out byteDummy);
			// Any part length reported earlier by a device is discarded, so each new image starts
			// again at 120.
			_FirmwarePartLength.TryAdd(fwId, 120); //set some default length for firmware updates of old devices
			return true;
		}

        /// <summary>
        /// removes all active firmware updates from the controller.
		/// updates will require to be re-added via the AddFirmware method
        /// </summary>
        public void ClearAllFirmwares() {
			this._FirmwareData.Clear();
            this._FirmwarePartLength.Clear();
		}

        /// <summary>
        /// this method starts the rx processing of this controller
		/// the return value indicated if the amber module could be initialized or started
        /// </summary>
        /// <returns></returns>
        public bool Start() {
            // Two attempts 500 ms apart, blocking the caller; each attempt reconnects and rewrites
            // the configuration.
            bool mStarted = InitModule();
            if (!mStarted) {
                Task.Delay(500).Wait();
                mStarted = InitModule();
            }
			if (mStarted) {
                // Unsubscribing before subscribing keeps repeated Start calls from attaching each
                // handler twice.
                _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
                _Module.SyncRxReadLoopTelegramEvent += OnSyncRx;
				_Module.AsyncRxTelegramEvent -= OnAsyncRx;
				_Module.AsyncRxTelegramEvent += OnAsyncRx;
				_Module.AsyncTxTelegramEvent -= OnAsyncTx;
				_Module.AsyncTxTelegramEvent += OnAsyncTx;
			}
			return mStarted;
		}

        /// <summary>
        /// this method stops the rx processing of this contoller, and clears all the paired devices
        /// </summary>
        public void Stop() {
			// Devices are dropped without DeviceUnPaired events, and FinalizeModule detaches only
			// OnSyncRx, so PackageReceived and PackageSent forwarding stays attached.
			_Devices.Clear();
			FinalizeModule();
		}

        /// <summary>
        /// re-inits the module with the given parameters.
		/// needed when the address, channel or network id has been changed since initialisation
        /// </summary>
        public void RestartWithOtherConfig(byte address, Amb8626Channel channel, byte netId) {
			_Module.StopIncomingReader();
			_Module.StartIncomingReader();

		}

		// ---- Private methods ----------------
		private bool InitModule() {
			// Disconnecting first makes every attempt start from a fresh connection, even when the
			// module was already connected.
			_Module.Disconnect();
			_Module.Connect();

			bool cfgOk = SetModuleConfig(_Address, _Channel, _NetId);
			bool rxStarted = _Module.StartIncomingReader();
			// The non-short-circuit & runs both steps, so the reader is started even when the
			// configuration check failed.
			return cfgOk & rxStarted;
		}

		/// <summary>
		/// Module types other than the two handled here return false, so Start fails for them.
		/// </summary>
		private bool SetModuleConfig(byte address, byte channel, byte netId) {
			if (_Module is Amb8626) {
				return SetModuleConfig868(address, channel, netId);
			} else if(_Module is Amb9625) {
				return SetModuleConfig915(address, channel, netId);
			}
			return false;
		}

		private void FinalizeModule() {
			_Module.StopIncomingReader();
			_Module.Disconnect();
			_Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
		}

		private void AddDevice(wRfDevice device) {
			// The event is queued through Task.Run, so subscribers do not run while the lock is
			// held; it is raised even when the serial was already present.
			lock (_Devices) {
				_Devices.TryAdd(device.Serial, device);
				AsyncDevicePaired(device.Serial);
			}
		}

		private void RemoveDevice(uint serial){
			lock (_Devices) {
				wRfDevice dev = null;
				_Devices.TryRemove(serial, out dev);
				// DeviceUnPaired is raised whether or not the serial was present.
				AsyncDeviceUnpaired(serial);
			}
		}

		private Dictionary<uint, wRfDevice> CopyDeviceDict() {
			lock (_Devices) {
				// The lock only orders this copy against AddDevice and RemoveDevice; the other
				// handlers never take it.
				return _Devices.ToDictionary(d => d.Key, d => d.Value);
			}
		}

		/// <summary>
		/// Expects at least one data byte, the RfCommand; the rest is handed to the matching
		/// handler as its payload.
		/// </summary>
		private void OnSyncRx(object sender, Amb8626RxTelegramEventArgs e) {
			Amb8626RxTelegram tel = e.Rx;
			RfCommand cmdType = (RfCommand)tel.Data[0];
			byte[] rfData = new byte[tel.Data.Length - 1];
			Array.Copy(tel.Data, 1, rfData, 0, rfData.Length);

			// FirmwareUpdate Response is handled directly in OnFirmwareUpdate

			switch (cmdType) {
				case RfCommand.UpdateMeasurement:
					MeasurementData_Rf meas = new MeasurementData_Rf();
					meas.DeserializeReadAnswer(rfData);
					OnIncomingMeasurement(tel, meas);
					break;

				case RfCommand.SyncRequest:
					SyncRequestData_Rf req = new SyncRequestData_Rf();
					req.DeserializeReadAnswer(rfData);
					OnIncomingSyncRequest(tel, req);
					break;

				case RfCommand.InitRequest:
					RfInitRequestData init = new RfInitRequestData();
					init.DeserializeReadAnswer(rfData);
					OnInitRequest(tel, init);
					break;

				// The payload goes through undeserialized because its own first byte selects the
				// firmware sub-command.
				case RfCommand.FirmwareUpdate:
					OnFirmwareUpdate(tel, rfData);
					break;

				// Unlisted command bytes are dropped without any reply.
				default:
					break;
			}
		}

		/// <summary>
		/// The handshake sends an ack, waits 1 s, sends the init and waits up to 100 ms for any
		/// received frame, resending once. It blocks the receive handler for over a second, and any
		/// non-null result counts as acknowledgement.
		/// </summary>
		private void OnInitRequest(Amb8626RxTelegram rx, RfInitRequestData ird) {
			if (IsResponsingInitRequests) {
				Task.Delay(50).Wait();	// init parameters are programmed from initrequest onwards
				SendInitRequestAck(ird.Serial);
				// Fixed pause between the ack and the init telegram; the receive handler is
				// blocked for its length.
				Task.Delay(1000).Wait();

				byte Address = this.ResponseInitAddress;
				ushort Interval = this.ResponseInitInterval;
				byte WaitBeforeListen = DEF_WAIT_BEFORE_LISTEN;
				byte ReceiveDuration = DEF_REC_DURATION;

				SendInit(ird.Serial, Address, Interval, WaitBeforeListen, ReceiveDuration);
				Amb8626RxBase ack = _Module.Receive(100);
				if (ack == null) {
					SendInit(ird.Serial, Address, Interval, WaitBeforeListen, ReceiveDuration);
					ack = _Module.Receive(100);
				}

				if (ack != null) {
					wRfDevice dev = null;
					// Only a new serial is paired and announced, and an existing device keeps its
					// queued commands and state.
					if (!_Devices.TryGetValue(ird.Serial, out dev)){
						dev = new wRfDevice(ird.Serial);
						AddDevice(dev);
					}
				}
			}
		}

		/// <summary>
		/// Sent to address 0 with net id 0xFF and carries a sync block, a single command byte, then
		/// the ack data with a 120-second wait.
		/// </summary>
		private void SendInitRequestAck(uint serial) {
			RfInitRequestAckData iraData = new RfInitRequestAckData() {
				Serial = serial,
				WaitInitSeconds = 120
			};

			Amb8626TxTelegram iraInit = new Amb8626TxTelegram() {
				TargetAddress = 0x00,
				TargetChannel = _Channel,
				TargetNetId = 0xFF,
				Data = Concat(
					new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(),
					new byte[] { (byte)RfCommand.UpdateMeasurement },
					iraData.SerializeWriteParameter()
				)
			};
			_Module.SendTelegram(iraInit);
		}

		/// <summary>
		/// The init telegram gives the device this controller's channel and net id along with the
		/// address, interval and listening timings chosen by OnInitRequest.
		/// </summary>
		private void SendInit(uint serial, byte address, ushort intervall, byte waitBeforeListen, byte receiveDuration10ms) {
			RfInitData initData = new RfInitData() {
				Serial = serial,
				Address = address,
				Channel = _Channel,
				NetId = _NetId,
				Interval = intervall,
				WaitBeforeListenMs = waitBeforeListen,
				ReceiveDuration10Ms = receiveDuration10ms
			};
			Amb8626TxTelegram init = new Amb8626TxTelegram() {
				TargetAddress = 0x00,
				TargetChannel = _Channel,
				TargetNetId = 0xFF,
				Data = Concat(
					new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(),
					new byte[] { (byte)RfCommand.InitRequest },
					initData.SerializeWriteParameter()
				)
			};
			_Module.SendTelegram(init);
		}

		/// <summary>
		/// A paired device first gets a reply (one queued command or a plain sync); its RSSI,
		/// address and measurement are then updated on the thread pool.
		/// </summary>
		private void OnIncomingMeasurement(Amb8626RxTelegram rx, MeasurementData_Rf meas) {
			wRfDevice dev = null;
			if (_Devices.TryGetValue(meas.Serial, out dev)) {
				ProcessPairedDevice(rx, dev);
                AsyncUpdateMeasurement(dev, meas, rx.Rssi, rx.SourceAddress);
			} else {
				if (IsResponsingAllDevices) {
					dev = new wRfDevice(meas.Serial);
					AddDevice(dev);
				}
			}
		}

		/// <summary>
		/// Same reply path as measurements, but no device state is updated.
		/// </summary>
		private void OnIncomingSyncRequest(Amb8626RxTelegram rx, SyncRequestData_Rf syncReq) {
			wRfDevice dev = null;
			if (_Devices.TryGetValue(syncReq.Serial, out dev)) {
				ProcessPairedDevice(rx, dev);
			} else {
				if (IsResponsingAllDevices) {
					dev = new wRfDevice(syncReq.Serial);
					AddDevice(dev);
				}
			}
		}

		/// <summary>
		/// Each frame from a paired device triggers exactly one reply. A failed command loses one
		/// retry and goes to the back of the queue to wait for the device's next frame, so with
		/// Retry = 2 it fails three times before its callback receives the failure status.
		/// </summary>
		private void ProcessPairedDevice(Amb8626RxTelegram rx, wRfDevice dev) {
			PendingCommand cmd = null;
			if (dev.PendingCommands.TryDequeue(out cmd)) {
				SendCommandAndSync(rx, cmd);
				wRfDevice.CommandStatus res = ReceiceCommandAnswer(cmd);
				//handle receive complete and error
				if (res == wRfDevice.CommandStatus.RxComplete) {
					AsyncCommandCallback(res, cmd);
					if (cmd.CommandType == RfCommand.Unpair) {
						RemoveDevice(dev.Serial);
						return;
					}
				} else {
					cmd.Retry--;
					if (cmd.Retry >= 0) {
						dev.PendingCommands.Enqueue(cmd);
					} else {
						AsyncCommandCallback(res, cmd);
					}
					return;
				}
			} else {
				// Plain sync goes to the sender's address but uses this controller's own net id,
				// not the sender's.
				SendSync(rx.SourceAddress);
			}
		}

		private void SendSync(byte addr) {
			Amb8626TxTelegram tx = new Amb8626TxTelegram() {
				TargetAddress = addr,
				TargetChannel = _Channel,
				TargetNetId = _NetId,
				Data = new RfSyncData(_SyncTimeOffset).SerializeWriteParameter()
			};
			_Module.SendTelegramIgnoreModuleResponse(tx);
		}

		private void SendCommandAndSync(Amb8626RxTelegram rx, PendingCommand cmd) {
			Amb8626TxTelegram tx = new Amb8626TxTelegram() {
				TargetAddress = rx.SourceAddress,
				TargetChannel = _Channel,
				TargetNetId = rx.SourceNetId,
				Data = Concat(
					new RfSyncData(_SyncTimeOffset).SerializeWriteParameter(),
					new byte[] { cmd.Command },
					cmd.ParameterData
				)
			};
			_Module.SendTelegram(tx);
		}

		/// <summary>
		/// Gathers a possibly multi-frame answer within a 750 ms budget. Each frame starts with the
		/// command byte ORed with 0x80, then a sequence byte whose low 7 bits count from 0 and
		/// whose top bit marks the last frame: command 0x12 answered by frames 0x92/0x00,
		/// 0x92/0x01, 0x92/0x82 completes with three frames.
		/// </summary>
		private wRfDevice.CommandStatus ReceiceCommandAnswer(PendingCommand cmd) {
			List<Amb8626RxTelegram> telegrams = new List<Amb8626RxTelegram>();
			Amb8626RxBase answer = null;
			wRfDevice.CommandStatus res = wRfDevice.CommandStatus.RxIncomplete;
			int started = Environment.TickCount;

			do {
				// Whatever is left of the 750 ms budget since the first wait.
				int timeout = 750 - (Environment.TickCount - started);
				answer = _Module.Receive(timeout);

				if (answer != null) {
					if (answer is Amb8626RxTelegram) {
						Amb8626RxTelegram t = answer as Amb8626RxTelegram;
						byte rsp = t.Data[0];
						byte num = t.Data[1];
						// A frame carrying a different response byte ends the wait with RxError.
						if (rsp == (cmd.Command | 0x80)) {
							// A gap or repeat in the sequence also gives RxError, since only the
							// next expected index is accepted.
							if (((num & ~0x80)) == telegrams.Count) {
								telegrams.Add(t);
							} else {
								res = wRfDevice.CommandStatus.RxError;
								break;
							}
							// If the budget runs out before the last frame arrives, the status
							// stays RxIncomplete.
							if ((num & 0x80) == 0x80) {
								res = wRfDevice.CommandStatus.RxComplete;
								break;
							}
						} else {
							res = wRfDevice.CommandStatus.RxError;
							break;
						}
					} else {
						// Any received object that is not a data telegram ends the wait as a
						// timeout.
						res = wRfDevice.CommandStatus.RxTimeout;
						break;
					}
				} else {
					res = wRfDevice.CommandStatus.RxTimeout;
					break;
				}
			} while (!Ticks.TimedOut(started, 750));

			if(res == wRfDevice.CommandStatus.RxComplete) {
				using (MemoryStream stream = new MemoryStream()) {
					foreach (Amb8626RxTelegram r in telegrams) {
						// The answer is the concatenation of every frame after its two header
						// bytes.
						stream.Write(r.Data, 2, r.Data.Length - 2);
					}
					cmd.AnswerData = stream.ToArray();
				}
			}

			return res;
		}

		/// <summary>
		/// Answers firmware requests from the stored images; a request for an id with no stored
		/// image, or for a part past the end, gets no reply at all.
		/// </summary>
		private void OnFirmwareUpdate(Amb8626RxTelegram rx, byte[] rfData) {
			byte cmdType = rfData[0];
			byte[] fwData = new byte[rfData.Length - 1];
			Array.Copy(rfData, 1, fwData, 0, fwData.Length);

			switch (cmdType) {
				case (byte)RfFwUpdateCommand.UpdateInfo:
					FirmwareUpdateData_Rf_UpdateInfo updInfo = new FirmwareUpdateData_Rf_UpdateInfo();
					updInfo.DeserializeReadAnswer(fwData);
					byte[] fwArray = null;
					if (_FirmwareData.TryGetValue(updInfo.FirmwareId, out fwArray)) {
						if (updInfo.PartLength > 0) {
							// A nonzero device-reported part length replaces the stored one; the
							// indexer assumes AddFirmware stored an entry for this id.
							this._FirmwarePartLength.TryUpdate(updInfo.FirmwareId, updInfo.PartLength, this._FirmwarePartLength[updInfo.FirmwareId]);
						}
						byte packageLength = _FirmwarePartLength[updInfo.FirmwareId];
						// PartCount rounds up, so a 1006-byte blob with 120-byte parts gives 9
						// parts, the last holding 46 bytes.
						updInfo.PartCount = (ushort)Math.Ceiling(fwArray.Length / (double)packageLength);
						SendFwUpdateResponse(rx, (byte)FirmwareUpdateStatus.Ok, updInfo);
						FirmwareInfosRequested?.Invoke(this, updInfo.FirmwareId);
					}
					break;
				case (byte)RfFwUpdateCommand.DataPart:
					FirmwareUpdateData_Rf_DataPart part = new FirmwareUpdateData_Rf_DataPart();
					part.DeserializeReadAnswer(fwData);
					byte[] currFwArray = null;
					if (_FirmwareData.TryGetValue(part.FirmwareId, out currFwArray)) {
						byte packageLength = _FirmwarePartLength[part.FirmwareId];
						// The long cast keeps the product from overflowing; a zero length or a
						// part number at or past the end gets no reply.
						if (packageLength == 0 || (long)part.PartNr * packageLength >= currFwArray.Length) {
							break;
						}
						// Only the final part can be shorter; in the 1006-byte example part 8
						// starts at 960 and holds 46 bytes.
						int length = Math.Min(packageLength, currFwArray.Length - part.PartNr * packageLength);

						byte[] currPart = new byte[length];
						Array.Copy(currFwArray, part.PartNr*packageLength, currPart, 0, length);
						int skipCounter = 0;
						// If this part is all 0xFF, following full parts that are also all 0xFF
						// are counted so that one reply can cover the whole run.
						if (BinaryExtensions.IsAllFF(currPart)) {
							skipCounter++;
							// The loop stops while more than one full part remains, so the last
							// part is never folded in and is requested on its own.
							while (currFwArray.Length - (part.PartNr + skipCounter) * packageLength > packageLength) {
								byte[] nextPart = new byte[packageLength];
								Array.Copy(currFwArray, (part.PartNr + skipCounter) * packageLength, nextPart, 0, packageLength);
								if (!BinaryExtensions.IsAllFF(nextPart)) {
									break;
								}
								skipCounter++;
							}
						}
						if (skipCounter == 0) {
							part.ModeFFFF = false;
							part.Data = currPart;

							SendFwUpdateResponse(rx, (byte)FirmwareUpdateStatus.Ok, part);
							int max = currFwArray.Length;
							int curr = Math.Min(max, (part.PartNr + 1) * packageLength);
							this.FirmwarePackageSent?.Invoke(this, Tuple.Create(curr, max));
						} else {
							// In FFFF mode PartNr carries the number of parts to fill with 0xFF:
							// if parts 3 to 5 are blank and part 6 is not, the reply carries 3 and
							// the progress reported is 6 × 120 = 720 bytes.
							ushort origPartNr = part.PartNr;
							part.ModeFFFF = true;
							part.PartNr = (ushort)skipCounter;

							SendFwUpdateResponse(rx, (byte)FirmwareUpdateStatus.Ok, part);
							int max = currFwArray.Length;
							int curr = Math.Min(max, (origPartNr + part.PartNr) * packageLength);

							this.FirmwarePackageSent?.Invoke(this, Tuple.Create(curr, max));
						}
					}
					break;
				case (byte)RfFwUpdateCommand.EndUpdate:
					FirmwareUpdateData_Rf_EndUpdate end = new FirmwareUpdateData_Rf_EndUpdate();
					// The request payload is not read. The images stay stored afterwards, so
					// ClearAllFirmwares has to remove them.
					SendFwUpdateResponse(rx, (byte)FirmwareUpdateStatus.Ok, end);
					FirmwareUpdateDone?.Invoke(this, null);
					break;
				// No reply is sent here; subscribers receive the request telegram so they can
				// answer it themselves.
				case (byte)RfFwUpdateCommand.TestCommand:
					FirmwareUpdateData_Rf_TestCommand req = new FirmwareUpdateData_Rf_TestCommand();
					req.DeserializeReadAnswer(fwData);
					this.FirmwareUpdateTestCommandRequested?.Invoke(this, Tuple.Create(rx, req));
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Unlike the other replies there is no sync block: the data is the answer command byte,
		/// the status byte, then the serialized data.
		/// </summary>
		private void SendFwUpdateResponse(Amb8626RxTelegram rx, byte status, FirmwareUpdateData_Rf cmd) {
			Amb8626TxTelegram fwTest = new Amb8626TxTelegram() {
				TargetAddress = rx.SourceAddress,
				TargetChannel = _Channel,
				TargetNetId = rx.SourceNetId,
				Data = Concat(
					new byte[] { (byte)RfCommand.FirmwareUpdateAnswer, status },
					cmd.SerializeWriteParameter()
				)

			};
			_Module.SendTelegram(fwTest);
		}

		/// <summary>
		/// Two passes, one to size the result and one to copy: inputs of 4, 1 and 6 bytes give 11
		/// bytes in argument order.
		/// </summary>
		private byte[] Concat(params byte[][] inArr) {
			int pos = 0;
			int totalLength = 0;
			foreach (byte[] arr in inArr) {
				totalLength += arr.Length;
			}
			byte[] res = new byte[totalLength];
			foreach (byte[] arr in inArr) {
				arr.CopyTo(res, pos);
				pos += arr.Length;
			}

			return res;
		}

		//= EVENT WRAPPER =================================--
		private void AsyncDevicePaired(uint serial) {
			// Task.Run keeps handlers off the receive path, so the order of events between threads
			// is not guaranteed.
			Task.Run(() => DevicePaired?.Invoke(this, serial));
		}
		private void AsyncDeviceUnpaired(uint serial) {
			Task.Run(() => DeviceUnPaired?.Invoke(this, serial));
		}

		private void AsyncCommandCallback(wRfDevice.CommandStatus res, PendingCommand cmd) {
			Task.Run(() => cmd.Callback(res, cmd));
		}

		/// <summary>
		/// Runs on the thread pool and may finish after later frames are handled; an RSSI outside
		/// -128 to 127 makes Convert.ToSByte throw inside the task.
		/// </summary>
		private void AsyncUpdateMeasurement(wRfDevice dev, MeasurementData_Rf meas, int rssi, byte addr) {
			Task.Run(() => {
				dev.SetRssi(Convert.ToSByte(rssi));
				dev.SetAddress(addr);
				dev.SetMeasurement(meas);
			});
		}
		private void OnAsyncRx(object sender, Amb8626RxTelegramEventArgs e) {
			PackageReceived?.Invoke(this, Tuple.Create(e.Timestamp, e.Rx));
		}
		private void OnAsyncTx(object sender, Amb8626TxTelegramEventArgs e) {
			PackageSent?.Invoke(this, Tuple.Create(e.Timestamp, e.Tx));
		}

		/// <summary>
		/// The fields are set before the module is contacted, so they hold the requested values
		/// even when the write fails.
		/// </summary>
		private bool SetModuleConfig868(byte address, byte channel, byte netId) {
			_Address = address;
			_Channel = channel;
			_NetId = netId;
			
			//set config and write to module
			AmberConfig cfg = (_Module as Amb8626).ReadConfig();
			// A failed read returns false before anything is written.
			if (cfg == null) {
				return false;
			}
			// Defaults are applied first, so only the values set below keep settings that differ
			// from the defaults.
			cfg.ApplyDefaultConfig();
			cfg.MacDefaultSrcAddrLsb = _Address;
			cfg.PhyDefaultChannel = _Channel;
			cfg.MacDefaultSrcNetId = _NetId;
			cfg.CfgFlag_Sniffer = false;
			(_Module as Amb8626).WriteConfig(cfg);
			// The reset and the 100 ms pause come before the read-back, which then verifies what
			// the module actually holds.
			_Module.Reset();

			//validate written config
			Task.Delay(100).Wait();
			cfg = (_Module as Amb8626).ReadConfig();
			return CheckConfig868(cfg, false);
		}

		/// <summary>
		/// All four values must match; both callers pass false for sniffer.
		/// </summary>
		private bool CheckConfig868(AmberConfig cfg, bool sniffer) {
			if(cfg == null) {
				return false;
			}
			if(cfg.PhyDefaultChannel != _Channel) {
				return false;
			}
			if(cfg.MacDefaultSrcAddrLsb != _Address) {
				return false;
			}
			if(cfg.MacDefaultSrcNetId != _NetId) {
				return false;
			}
			if(cfg.CfgFlag_Sniffer != sniffer) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same write, reset and verify sequence as SetModuleConfig868, through the Amb9625 type.
		/// </summary>
		private bool SetModuleConfig915(byte address, byte channel, byte netId) { 
			_Address = address;
			_Channel = channel;
			_NetId = netId;

			//set config and write to module
			AmberConfig cfg = (_Module as Amb9625).ReadConfig();
			if (cfg == null) {
				return false;
			}
			cfg.ApplyDefaultConfig();
			cfg.MacDefaultSrcAddrLsb = _Address;
			cfg.PhyDefaultChannel = _Channel;
			cfg.MacDefaultSrcNetId = _NetId;
			cfg.CfgFlag_Sniffer = false;
			(_Module as Amb9625).WriteConfig(cfg);
            _Module.Reset();

			//validate written config
			Task.Delay(100).Wait();
			cfg = (_Module as Amb9625).ReadConfig();
			return CheckConfig915(cfg, false);
		}

		/// <summary>
		/// Same checks as CheckConfig868, for the configuration read back from the Amb9625 module.
		/// </summary>
		private bool CheckConfig915(AmberConfig cfg, bool sniffer) {
			if(cfg == null) {
				return false;
			}
			if(cfg.PhyDefaultChannel != _Channel) {
				return false;
			}
			if(cfg.MacDefaultSrcAddrLsb != _Address) {
				return false;
			}
			if(cfg.MacDefaultSrcNetId != _NetId) {
				return false;
			}
			if(cfg.CfgFlag_Sniffer != sniffer) {
				return false;
			}
			return true;
		}
	}
}

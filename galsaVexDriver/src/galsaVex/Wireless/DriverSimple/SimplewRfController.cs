/*
 * Drives a radio module (Amb8626 or Amb9625) over a port. Start connects, writes node address,
 * channel and net id into the module configuration, resets and verifies it, starts the incoming
 * reader, and forwards the module's sync receive events as SyncRxEvent. Outgoing telegrams are
 * built here, mostly as timestamp bytes from the stored sync reference plus SyncOffset, then a
 * command byte and parameters. A command answer may span several telegrams; these are checked for
 * command echo and packet order and joined into the command's AnswerData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using galsaVex.Driver.RfInit;
using galsaVex.Wireless.PortDriver;

namespace galsaVex.Wireless.DriverSimple
{
    public class SimplewRfController
    {
        private AmbBase _Module = null;
        private byte _Channel = 0;
        private byte _Address = 0;
        private byte _NetId = 0;
        /// <summary>
        /// The timestamp sent as sync bytes. It is a stored value, not the current time, so every
        /// telegram repeats it until SetSyncTimeSource changes it.
        /// </summary>
        private DateTime _SyncTimeRef = DateTime.MinValue;

        public bool Running => (_Module?.Running).GetValueOrDefault(false);
        /// <summary>
        /// Milliseconds added to the sync reference before it is serialized. A negative value moves
        /// the timestamp earlier.
        /// </summary>
        public Int64 SyncOffset { get; set; } = 0;

        /// <summary>
        /// A raw byte channel always selects an Amb8626. The enum overloads choose the module type
        /// from the channel enum's type.
        /// </summary>
        public SimplewRfController(Type portType, string portAddr, byte channel, byte moduleAddr, byte netId)
        {
            _Module = new Amb8626(portType, portAddr);
            _Channel = channel;
            _Address = moduleAddr;
            _NetId = netId;
        }
        public SimplewRfController(Type portType, string portAddr, Amb8626Channel channel, byte moduleAddr, byte netId)
        {
            _Module = new Amb8626(portType, portAddr);
            _Channel = (byte)channel;
            _Address = moduleAddr;
            _NetId = netId;
        }
        public SimplewRfController(Type portType, string portAddr, Amb9625Channel channel, byte moduleAddr, byte netId)
        {
            _Module = new Amb9625(portType, portAddr);
            _Channel = (byte)channel;
            _Address = moduleAddr;
            _NetId = netId;
        }

        /// <summary>
        /// Initialization is retried once after 500 ms. The handler is removed before it is added,
        /// so repeated Starts never register it twice.
        /// </summary>
        public bool Start()
        {
            var rv = InitModule();
            if (!rv)
            {
                Task.Delay(500).Wait();
                rv = InitModule();
            }

            if (rv)
            {
                _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
                _Module.SyncRxReadLoopTelegramEvent += OnSyncRx;
            }
            
            return rv;
        }

        public void Stop()
        {
            FinalizeModule();
        }

        /// <summary>
        /// Stops the incoming reader while the module is rewritten and reset, then restarts it. The
        /// verification result from SetModuleConfig is discarded.
        /// </summary>
        public void RestartWithOtherConfig(byte address, byte channel, byte netId)
        {
            _Module.StopIncomingReader();
            SetModuleConfig(address, channel, netId);
            _Module.StartIncomingReader();
        }

        public void SetSyncTimeSource(DateTime syncSource)
        {
            _SyncTimeRef = syncSource;
        }

        public void SendInitRequestAck(UInt32 serial)
        {
            SendRFInitRequestAck(serial);
        }

        public bool TranceiveDeviceInitData(UInt32 serial, byte addr, UInt16 intervall, byte waitBeforeListen, byte receiveDuration)
        {
            var rx = TranceiveRFDeviceInitData(serial, addr, intervall, waitBeforeListen, receiveDuration);
            return (rx != null);
        }

        public void SendSync(byte addr)
        {
            SendRFSync(addr);
        }
        public void SendRFCommandWithoutSync(byte addr, SimplePendingCommand cmd)
        {
            SendRFCommandOnly(addr, cmd);
        }
        /// <summary>
        /// Sends the command without sync bytes, then waits up to 750 ms for the answer. On OK the
        /// answer is in cmd.AnswerData.
        /// </summary>
        public CommandStatus TranceiveRFCommandWithoutSync(byte addr, SimplePendingCommand cmd)
        {
            SendRFCommandOnly(addr, cmd);
            return ReceiceCommandAnswer(cmd);
        }
        public void SendRFCommandWithSync(byte addr, SimplePendingCommand cmd)
        {
            SendRFCommandAndSync(addr, cmd);
        }
        public CommandStatus TranceiveRFCommandWithSync(byte addr, SimplePendingCommand cmd)
        {
            SendRFCommandAndSync(addr, cmd);
            return ReceiceCommandAnswer(cmd);
        }

        public void SendTelegram(Amb8626TxTelegram tx)
        {
            _Module.SendTelegram(tx);
        }

        /// <summary>
        /// Stores the new values first so CheckConfig compares against them. The current config is
        /// read, reset to defaults, and given the address, channel and net id; it is then written
        /// and the module reset. After 100 ms the config is read back and verified. Returns false
        /// if the first read gives null.
        /// </summary>
        private bool SetModuleConfig(byte address, byte channel, byte netId)
        {
            _Address = address;
            _Channel = channel;
            _NetId = netId;

            var cfg = _Module.ReadConfig();

            if (cfg != null)
            {
                cfg.ApplyDefaultConfig();

                cfg.MacDefaultSrcAddrLsb = _Address;
                cfg.PhyDefaultChannel = _Channel;
                cfg.MacDefaultSrcNetId = _NetId;

                _Module.WriteConfig(cfg);
                _Module.Reset();
                Task.Delay(100).Wait();
                cfg = _Module.ReadConfig();
                return CheckConfig(cfg);
            }
            return false;
        }

        /// <summary>
        /// Disconnects first so it works from any connection state. The reader is started even if
        /// configuration failed, but the result is true only when both succeed.
        /// </summary>
        private bool InitModule()
        {
            _Module.Disconnect();
            _Module.Connect();
            var rv = SetModuleConfig(_Address, _Channel, _NetId);
            var inc = _Module.StartIncomingReader();
            return rv && inc;
        }

        private void FinalizeModule()
        {
            _Module.StopIncomingReader();
            _Module.Disconnect();
            _Module.SyncRxReadLoopTelegramEvent -= OnSyncRx;
        }

        /// <summary>
        /// Rejects a config whose channel, address or net id differs from the stored values, or
        /// whose sniffer flag is set.
        /// </summary>
        private bool CheckConfig(AmberConfig cfg)
        {
            if (cfg != null)
            {

                if (cfg.PhyDefaultChannel != _Channel)
                    return false;
                if (cfg.MacDefaultSrcAddrLsb != _Address)
                    return false;
                if (cfg.MacDefaultSrcNetId != _NetId)
                    return false;

                if (cfg.CfgFlag_Sniffer == true)
                    return false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sent to address 0x00 in net 0xFF on the current channel. The payload is sync bytes, type
        /// byte 0x01, then the serialized ack with WaitInitSeconds fixed at 120.
        /// </summary>
        private void SendRFInitRequestAck(UInt32 serial)
        {
            var data = new RfInitRequestAckData() { Serial = serial, WaitInitSeconds = 120 };
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = (byte)0x00,
                TargetChannel = _Channel,
                TargetNetId = (byte)0xff,
                Data = Concat(GetSyncBytes(), new byte[] { 0x01 }, data.SerializeWriteParameter())
            };
            _Module.SendTelegram(tx);
        }

        private void SendRFSync(byte addr)
        {
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = addr,
                TargetChannel = _Channel,
                TargetNetId = _NetId,
                Data = GetSyncBytes()
            };
            _Module.SendTelegramIgnoreModuleResponse(tx);
        }
        private void SendRFCommandOnly(byte addr, SimplePendingCommand cmd)
        {
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = addr,
                TargetChannel = _Channel,
                TargetNetId = _NetId,
                Data = Concat(new byte[] { cmd.Command }, cmd.ParameterData)
            };
            _Module.SendTelegram(tx);
        }

        private void SendRFCommandAndSync(byte addr, SimplePendingCommand cmd)
        {
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = addr,
                TargetChannel = _Channel,
                TargetNetId = _NetId,
                Data = Concat(GetSyncBytes(), new byte[] { cmd.Command }, cmd.ParameterData)
            };
            _Module.SendTelegram(tx);
        }

        /// <summary>
        /// Collects answer telegrams for up to 750 ms. Each must begin with the command byte with
        /// bit 7 set, else WrongCommand. Next comes a packet byte whose low 7 bits equal the count
        /// collected so far and whose bit 7 marks the last packet. Example: command 0x05 answered
        /// by 0x85 with packet bytes 0x00, 0x01, 0x82 gives OK after three telegrams, while 0x00
        /// then 0x02 gives WrongStatusOrPckCount. A null or non-telegram receive means TimeOut.
        /// </summary>
        private CommandStatus ReceiceCommandAnswer(SimplePendingCommand cmd)
        {
            var rxTelegrams = new List<Amb8626RxTelegram>();
            Amb8626RxBase rx = null;

            CommandStatus rv = CommandStatus.AnswerIncomplete;
            int start = Environment.TickCount;
            do
            {
                // Shrinks each receive wait so the whole exchange stays within 750 ms of start.
                var wait = 750 - (Environment.TickCount - start);
                rx = _Module.Receive(wait);
                if (rx != null)
                {
                    if (rx is Amb8626RxTelegram)
                    {
                        var aRx =  rx as Amb8626RxTelegram;
                        var cmdByte = aRx.Data[0];
                        var pckCountByte = aRx.Data[1];
                        if (cmdByte == (cmd.Command | 0x80))
                        {
                            if ((pckCountByte & 0x7f) == rxTelegrams.Count)
                                rxTelegrams.Add(aRx);
                            else
                            {
                                rv = CommandStatus.WrongStatusOrPckCount;
                                break;
                            }

                            if ((pckCountByte & 0x80) == 0x80)
                            {
                                rv = CommandStatus.OK;
                                break;
                            }
                        }
                        else
                        {
                            rv = CommandStatus.WrongCommand;
                            break;
                        }
                    }
                    else
                    {
                        rv = CommandStatus.TimeOut;
                        break;
                    }
                }
                else
                {
                    rv = CommandStatus.TimeOut;
                    break;
                }
            }
            while (!Ticks.TimedOut(start, 750));

            // Only a complete answer is stored. The first two bytes of each telegram are stripped,
            // and the rest is concatenated in packet order.
            if (rv == CommandStatus.OK)
            {
                using (var ms = new MemoryStream())
                {
                    foreach (var rxAnswer in rxTelegrams)
                    {
                        ms.Write(rxAnswer.Data, 2, rxAnswer.Data.Length - 2);
                    }
                    cmd.AnswerData = ms.ToArray();
                }
            }

            return rv;
        }

        /// <summary>
        /// Same target as the init request ack, with type byte 0x02 and init data carrying this
        /// controller's channel and net id. The caller treats a null response as failure.
        /// </summary>
        private Amb8626RxBase TranceiveRFDeviceInitData(UInt32 serial, byte address, UInt16 intervall, byte waitBeforeListen, byte receiveDuration10ms)
        {
            var data = new RfInitData() { Serial = serial, Address = address, Channel = _Channel, NetId = _NetId, Interval = intervall, WaitBeforeListenMs = waitBeforeListen, ReceiveDuration10Ms = receiveDuration10ms };
            Amb8626TxTelegram tx = new Amb8626TxTelegram()
            {
                TargetAddress = (byte)0x00,
                TargetChannel = _Channel,
                TargetNetId = (byte)0xff,
                Data = Concat(GetSyncBytes(), new byte[] { 0x02 }, data.SerializeWriteParameter())
            };
            return _Module.TranceiveTelegram(tx, 100);
        }

        /// <summary>
        /// Example: reference T with SyncOffset 250 is encoded as T plus 250 ms by
        /// GetBytesWithMilis.
        /// </summary>
        private byte[] GetSyncBytes()
        {
            var tSync = _SyncTimeRef;
            tSync = tSync.AddMilliseconds(SyncOffset);        

            return tSync.GetBytesWithMilis();            
        }

        /// <summary>
        /// Sums all lengths first, then copies each array in order. No arguments gives an empty
        /// array.
        /// </summary>
        private byte[] Concat(params byte[][] inArr)
        {
            int pos = 0;
            int allLen = 0;
            foreach (var inDat in inArr)
                allLen += inDat.Length;
            var res = new byte[allLen];
            foreach (var inDat in inArr)
            {
                inDat.CopyTo(res, pos);
                pos += inDat.Length;
            }
            return res;
        }

        /// <summary>
        /// Re-raises with this controller as sender and passes only the contained telegram.
        /// </summary>
        private void OnSyncRx(object sender, Amb8626RxTelegramEventArgs e)
        {
            SyncRxEvent?.Invoke(this, e.Rx);
        }

        public event EventHandler<Amb8626RxTelegram> SyncRxEvent;

        /// <summary>
        /// AnswerIncomplete is the starting status, and it is returned when 750 ms pass before the
        /// last packet arrives.
        /// </summary>
        public enum CommandStatus
        {
            OK,
            TimeOut,
            WrongStatusOrPckCount,
            WrongCommand,
            AnswerIncomplete
        }
    }
}

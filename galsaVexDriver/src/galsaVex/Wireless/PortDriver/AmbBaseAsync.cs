/*
 * Drives an AMBER radio module through a port opened with PortAsync. Outgoing frames are a 0x02
 * start byte, a service code, a length byte, the payload and an XOR checksum, and Receive parses
 * replies back into packets. Callers Connect first, which sets Connected, and then either exchange
 * commands such as ReadConfig, WriteConfig or Reset directly, or start the long-running
 * IncomingLoop, which polls Receive. _ReadLoopLock is shared by the loop, SendTelegram and
 * TranceiveTelegram so that a reply is read by the code that sent the request. Received telegrams
 * raise events on the loop thread and on pool threads.
 */
namespace galsaVex.Wireless.PortDriver
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using galsaVex.PortDriver;

    public abstract class AmbBaseAsync
    {
        /// <summary>
        /// Timeouts passed to PortAsync calls: header polling in the loop, the gap before the data
        /// part, the acknowledgement after a send (also used when opening), and the two reset
        /// replies.
        /// </summary>
        private const int LOOP_HEADER_TIMEOUT = 20;
        private const int HEADER_TO_DATA_TIMEOUT = 50;
        private const int TX_ACK_TIMEOUT = 200;
        private const int RESET1_TIMEOUT = 25;
        private const int RESET2_TIMEOUT = 750;
        private static readonly int BAUD = 115200;

        /// <summary>
        /// A PortAsync handle; values above zero mean open, and Disconnect stores -1.
        /// </summary>
        private int _Handle;
        /// <summary>
        /// Held around each loop iteration and around a send together with its reply read.
        /// </summary>
        private object _ReadLoopLock;
        private Task _ReadThread;
        /// <summary>
        /// Signalled by StopIncomingReader; the loop checks it between receives.
        /// </summary>
        private ManualResetEventSlim _AbortEvent;
        public abstract Task<AmberConfig> ReadConfig(CancellationToken cancellationToken);
        public abstract byte ServiceChannel { get; }

        /// <summary>
        /// Raised on the loop thread while _ReadLoopLock is held; the same telegram also raises
        /// AsyncRxTelegramEvent from inside Receive.
        /// </summary>
        public event System.EventHandler<Amb8626RxTelegramEventArgs> SyncRxReadLoopTelegramEvent;
        public event System.EventHandler<Amb8626RxTelegramEventArgs> AsyncRxTelegramEvent;
        public event System.EventHandler<Amb8626TxTelegramEventArgs> AsyncTxTelegramEvent;


        public bool Connected
        {
            get { return this._Handle > 0; }
        }

        public bool Running
        {
            get { return this.Connected && this._ReadThread != null && !this._ReadThread.IsCompleted; }
        }

        public System.Type PortType { get; private set; }

        public string PortAddress { get; private set; }


        public AmbBaseAsync(System.Type portType, string portAddress)
        {
            this.PortType = portType;
            this.PortAddress = portAddress;
            _AbortEvent = new ManualResetEventSlim();
            _ReadLoopLock = new object();
        }

        public async Task<bool> Connect(CancellationToken cancellationToken)
        {
            if (!this.Connected)
            {
                // TX_ACK_TIMEOUT is used as the open timeout; the line is then set to 115200 baud,
                // no parity, 8 data bits, 1 stop bit.
                this._Handle = await PortAsync.OpenAsync(this.PortType, this.PortAddress, AmbBaseAsync.TX_ACK_TIMEOUT, cancellationToken);
                if (this._Handle > 0) PortAsync.Config(this._Handle, string.Format("{0},n,8,1", AmbBaseAsync.BAUD));
            }
            return this._Handle > 0;
        }


        public async Task Disconnect(CancellationToken cancellationToken)
        {
            // The loop is stopped first because it keeps reading through _Handle until it exits.
            if (this.Running) this.StopIncomingReader();
            if (this.Connected)
            {
                await PortAsync.CloseAsync(this._Handle, cancellationToken);
                this._Handle = -1;
            }
        }

        public bool StartIncomingReader()
        {
            // Only one loop at a time: a new one starts only when connected and when no earlier
            // task exists or that task has finished.
            if (this.Connected && (_ReadThread == null || this._ReadThread.IsCompleted))
            {
                // Clearing the event keeps a leftover signal from ending the new loop after its
                // first pass.
                _AbortEvent.Reset();
                _ReadThread = Task.Factory.StartNew(IncomingLoop, TaskCreationOptions.LongRunning);
                return true;
            }
            
            return false;
        }

        public void StopIncomingReader()
        {
            if (_ReadThread != null && !this._ReadThread.IsCompleted)
            {
                // Blocks until the loop sees the signal after its current Receive returns, then
                // clears the task so StartIncomingReader can run again.
                _AbortEvent.Set();
                _ReadThread.Wait();
                this._ReadThread = null;
                _AbortEvent.Reset();
            }
        }

        public async Task<bool> ReadConfig(AmberConfig cfg, CancellationToken cancellationToken)
        {
            // Config exchanges read their reply with Receive directly, so they are refused while
            // the loop could take that reply.
            if (Running) throw new System.Exception("Cannot read config when receiver loop is running");
            return await this.ReadFullConfig(cfg, cancellationToken);
        }

        public async Task<bool> WriteConfig(AmberConfig cfg, CancellationToken cancellationToken)
        {
            if (Running) throw new System.Exception("Cannot write config when receiver loop is running");
            return await this.WriteFullConfig(cfg, cancellationToken);
        }

        public async Task Reset(CancellationToken cancellationToken)
        {
            await this.DoReset(cancellationToken);
        }

        // TimeOut is the time to receive the data package, use a value of 0 is the package is already in inBuff
        public async Task<Amb8626RxBase> Receive(int headertimeout, CancellationToken cancellationToken)
        {
            // Reads one frame: a 0x02 start byte, then the service code and length byte within
            // headertimeout, then length+1 more bytes within HEADER_TO_DATA_TIMEOUT; a length byte
            // of 5 reads 6 bytes. Any other first byte or a short read returns null, and the bytes
            // already read are dropped.
            Amb8626RxBase pkg;

            // read Start of Text
            byte[] oByte = await PortAsync.ReadAsync(this._Handle, 1, headertimeout, cancellationToken);
            if (oByte.Length == 1 && oByte[0] == 0x02)
            {
                // read service code
                byte[] d = await PortAsync.ReadAsync(this._Handle, 2, headertimeout, cancellationToken);
                if (d.Length == 2)
                {
                    byte[] header = new byte[3];
                    header[0] = oByte[0];
                    header[1] = d[0];
                    header[2] = d[1];
                    // +1 for checksum
                    int dataLength = header[2] + 1;

                    // read the rest 
                    byte[] data = await PortAsync.ReadAsync(this._Handle, dataLength, AmbBaseAsync.HEADER_TO_DATA_TIMEOUT, cancellationToken);
                    if (data.Length == dataLength)
                    {
                        pkg = AmbBaseAsync.ParsePackage(header, data);
                        // Only service code 0x81 packets raise AsyncRxTelegramEvent, on a pool
                        // thread, so Receive returns without waiting for handlers.
                        if (pkg is Amb8626RxTelegram)
                        {
                            this.Async(() =>
                            {
                                AsyncRxTelegramEvent?.Invoke(this, new Amb8626RxTelegramEventArgs(pkg as Amb8626RxTelegram));
                            });
                        }
                        return pkg;
                    }
                }
            }

            return null;
        }

        public async Task SendTelegram(Amb8626TxTelegram tx, CancellationToken cancellationToken)
        {
            // Held as the reader loop holds it, so the loop cannot take the acknowledgement.
            lock (_ReadLoopLock)
            {
                // The acknowledgement is read and discarded; blocking with GetResult keeps both
                // steps inside the lock.
                this.Transmit(tx.GetBytes(), cancellationToken).GetAwaiter().GetResult();
                Receive(AmbBaseAsync.TX_ACK_TIMEOUT, cancellationToken).GetAwaiter().GetResult();
            }

            // Raised after the lock is released.
            this.Async(() =>
            {
                AsyncTxTelegramEvent?.Invoke(this, new Amb8626TxTelegramEventArgs(tx));
            });
        }

        public async Task SendTelegramIgnoreModuleResponse(Amb8626TxTelegram tx, CancellationToken cancellationToken)
        {                
            // Takes no lock and reads no reply, so a running loop may read whatever the module
            // answers.
            await this.Transmit(tx.GetBytes(), cancellationToken);
            this.Async(() =>
            {
                AsyncTxTelegramEvent?.Invoke(this, new Amb8626TxTelegramEventArgs(tx));
            });
        }

        public async Task<Amb8626RxBase> TranceiveTelegram(Amb8626TxTelegram tx, int Timeout, CancellationToken cancellationToken)
        {
            lock (_ReadLoopLock)
            {
                // SendTelegram takes _ReadLoopLock again on this same thread, which the re-entrant
                // C# lock allows. The lock covers the send, the acknowledgement and the reply read
                // with Timeout, so the loop cannot take the reply in between.
                SendTelegram(tx, cancellationToken).GetAwaiter().GetResult();
                return this.Receive(Timeout, cancellationToken).GetAwaiter().GetResult();
            }
        }

        private void IncomingLoop()
        {
            try
            {
                do
                {
                    // The lock is released between iterations; the up-to-1 ms Wait on _AbortEvent
                    // is both the abort check and the gap in which senders can take the lock.
                    lock (_ReadLoopLock)
                    {
                        // CancellationToken.None: the loop ends only through _AbortEvent or an
                        // exception.
                        var pkg = this.Receive(AmbBaseAsync.LOOP_HEADER_TIMEOUT, CancellationToken.None).GetAwaiter().GetResult();
                        if (pkg is Amb8626RxTelegram)
                        {
                            SyncRxReadLoopTelegramEvent?.Invoke(this, new Amb8626RxTelegramEventArgs(pkg as Amb8626RxTelegram));
                        }
                    }
                } while (!_AbortEvent.Wait(1));
            }
            catch (System.Exception e)
            {
                // Any exception ends the loop; the task then completes, so Running reads false and
                // StartIncomingReader may start a new loop.
                e.ToString();
            }
        }

        async Task<bool> ReadFullConfig(AmberConfig cfg, CancellationToken cancellationToken)
        {
            byte[] cmd = null;
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x02);         // Start of Text
                ms.WriteByte(0x0A);         // Service Code
                ms.WriteByte(0x02);         // Length
                ms.WriteByte(0x00);
                ms.WriteByte(0x60);
                ms.AppendXorChecksum();     // XOR Checksum
                cmd = ms.ToArray();
            }

            await this.Transmit(cmd, cancellationToken);

            Amb8626RxBase result = await this.Receive(AmbBaseAsync.HEADER_TO_DATA_TIMEOUT, cancellationToken);
            // A reply is accepted only if its Data is 98 bytes long; the first 2 bytes are skipped
            // and the remaining 96 go to cfg.TakeReadData.
            if (result != null && result.Data.Length == 98)
            {
                byte[] bytes = new byte[result.Data.Length - 2];
                System.Array.Copy(result.Data, 2, bytes, 0, bytes.Length);
                cfg.TakeReadData(bytes);
                return true;
            }
            else
            {
                return false;
            }
        }

        async Task<bool> WriteFullConfig(AmberConfig cfg, CancellationToken cancellationToken)
        {
            byte[] config = cfg.CreateWriteData();
            byte[] cmd = null;
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x02);             // Start of Text
                ms.WriteByte(0x09);             // Service Code
                // The length byte counts the 0x00 byte and the parameter-count byte plus the
                // parameters, so 10 parameter bytes give 12. The (byte) casts keep only the low 8
                // bits.
                ms.WriteByte((byte)(config.Length + 2));
                ms.WriteByte(0x00);             // fix 0x0000
                ms.WriteByte((byte)config.Length);      // anzahl der Parameter
                ms.Write(config, 0, config.Length);     // die Parameter

                ms.AppendXorChecksum();     // XOR Checksum
                cmd = ms.ToArray();
            }

            await this.Transmit(cmd, cancellationToken);

            // Any parsed reply within 500 counts as success; its contents are not checked.
            Amb8626RxBase result = await this.Receive(500, cancellationToken);

            return result != null;
        }

        async Task DoReset(CancellationToken cancellationToken)
        {
            byte[] cmd = null;

            /*
             * The reset has arrived at the AMBER RF module and works
             * in the following way:
             * On the first reset the AMBER RF module restarts. (This time should be kept short)
             * An RF key is scrambled with the PlantID, a new synchronisation between the 
             * transmitter and receiver is carried out using the new key and the message is acknowledged.
             * As soon as the acknowledgement has been sent the AMBER RF module initialises again.
             * i.e. it sends a sign-on message with the current settings
             * The AMBER RF module is now ready for operation again and it can be used or configured as usual.
            */

            // both module restarts are tested and give the following durations from sending 
            // the reset telegram to start of #2 calibration telegram:
            // 9624Lx => 5 ms				that means within 25ms + Timeout
            // 8622DH => 720 ms				that means there is with pair + calibration + start up a maximum of 3 sec
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x02);         // Start of Text
                ms.WriteByte(0x05);         // Service Code
                ms.WriteByte(0x00);         // Length

                ms.AppendXorChecksum();     // XOR Checksum
                cmd = ms.ToArray();
            }

            await this.Transmit(cmd, cancellationToken);
            // Both replies are read and discarded; they only bound the wait for the module to
            // start up again.
            await this.Receive(AmbBaseAsync.RESET1_TIMEOUT, cancellationToken);
            await this.Receive(AmbBaseAsync.RESET2_TIMEOUT, cancellationToken);
        }

        protected async Task Transmit(byte[] cmd, CancellationToken cancellationToken)
        {
            await PortAsync.WriteAsync(this._Handle, cmd, cancellationToken);
        }

        static Amb8626RxBase ParsePackage(byte[] header, byte[] data)
        {
            // Returns null on malformed input; service code 0x81 gives Amb8626RxTelegram, and any
            // other code gives the base packet type.
            if (header == null || header.Length != 3 || data == null) return null;

            if (header[1] == 0x81)
            {
                return new Amb8626RxTelegram(header, data);
            }

            return new Amb8626RxBase(header, data);
        }

        private void Async(Action a)
        {
            // Runs on the thread pool and is not awaited, so the caller sees neither handler
            // completion nor handler exceptions.
            System.Threading.Tasks.Task.Run(a);
        }
    }
}

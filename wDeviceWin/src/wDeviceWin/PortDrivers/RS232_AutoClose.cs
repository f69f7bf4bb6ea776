/*
 * Keeps a serial port open across Close calls and shuts it only after it has gone idle. Open arms
 * a one-shot timer for 5 s. Each callback closes the port once Ticks.TimedOut(_LastComTime, 1000)
 * reports, and otherwise re-arms for 1 s. Port access and the callback share one lock, so the
 * timer cannot close the port in the middle of a read or write.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
    public class RS232_AutoClose : RS232
    {
        private System.Threading.Timer _CloseTimer;
        private int _LastComTime;
        private object _Sync;

        public override bool IsOpen
        {
            get
            {
                lock (_Sync)
                {
                    return base.IsOpen;
                }
            }
        }

        public RS232_AutoClose(int hnd, string address) : base(hnd, address)
        {
            // The timer starts disarmed, so its callback cannot run before _Sync is set; it first
            // fires after a successful Open.
            _CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCloseCb));
            _Sync = new object();
            System.AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
        }

        public override Port.OpenResult Open(int maxWait)
        {
            lock (_Sync)
            {
                Port.OpenResult res = base.Open(maxWait);
                if (res == Port.OpenResult.OK)
                    _CloseTimer.Change(5000, Timeout.Infinite);
                return res;
            }
        }

        /// <summary>
        /// On Close we don't just close the device
        /// We will close it right after 5 seconds idleing
        /// </summary>
        public override void Close()
        {
            
        }


        public override int Read(int length, ref byte[] data, int timeout)
        {
            lock (_Sync)
            {
                // The stored deadline is pushed past the whole read timeout, since the lock is
                // held while the base Read waits.
                _LastComTime = Environment.TickCount + timeout;
                return base.Read(length, ref data, timeout);
            }
        }

        public override int Write(byte[] data)
        {
            lock (_Sync)
            {
                // Writes get a fixed 1000 ms allowance instead.
                _LastComTime = Environment.TickCount + 1000;
                return base.Write(data);
            }
        }

        private void TimerCloseCb(object state)
        {
            lock (_Sync)
            {
                bool repeat = true;
                try
                {
                    if (IsOpen && Ticks.TimedOut(_LastComTime, 1000))
                    {
                        Debug.WriteLine(string.Format("RS232: Closing <{0}> after timeout", Address));
                        repeat = false;
                        InternalClose();
                    }
                    // Covers a port that is no longer open for another reason: cleanup still runs
                    // and the timer stops.
                    if (!IsOpen && repeat)
                    {
                        Debug.WriteLine(string.Format("RS232: Closing <{0}> UNKOWN REASON", Address));
                        repeat = false;
                        InternalClose();
                    }
                }
                // IsOPen Port may throw exceptions if it's gone
                // i.e. usb port lost -> close() needed
                catch (Exception)
                {

                }

                // After an idle close the timer stays off until Open succeeds again; meanwhile
                // Read and Write return -1.
                if (repeat) _CloseTimer.Change(1000, Timeout.Infinite);
            }
        }

        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            Debug.WriteLine(string.Format("RS232: Closing <{0}> DOMAIN_EXIT", Address));
            // Moves the stored deadline 5 s into the past, runs the callback directly, then
            // disposes the timer so it cannot fire again.
            _LastComTime -= 5000;
            TimerCloseCb(null);
            _CloseTimer.Dispose();
        }

    }
}

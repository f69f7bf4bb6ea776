/*
 * Drives a serial port through System.IO.Ports.SerialPort behind PortBase. Open builds a fresh
 * port at 19200 baud 8N1, so SetConfig must follow each Open. Write discards pending input, and
 * Read and ReadAvailable poll in 1 ms steps until data arrives or the timeout passes. After Close,
 * every operation returns -1 or an empty array until the next Open.
 */
using System;
using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
    public class RS232 : PortBase
    {
        private string _Address;
        private System.IO.Ports.SerialPort _Port;
        public override string Address
        {
            get
            {
                return _Address;
            }
        }

        public override bool IsOpen
        {
            get
            {
                if (_Port == null) return false;
                return _Port.IsOpen;
            }
        }

        public RS232(int hnd, string address) : base(hnd)
        {
            _Address = address;
        }

        public override Port.OpenResult Open(int maxWait)
        {
            try
            {
                _Port = new System.IO.Ports.SerialPort(_Address, 19200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                _Port.Open();
                if (_Port.IsOpen) return Port.OpenResult.OK;
                else return Port.OpenResult.Error;
            }
            catch
            {
                return Port.OpenResult.Error;
            }
        }

        public override void Close()
        {
            InternalClose();
        }

        public override void Close(bool forcedClose)
        {
            InternalClose();
        }

        /// <summary>
        /// Nulling _Port is what makes IsOpen false and the I/O methods fail; a second call does
        /// nothing.
        /// </summary>
        protected void InternalClose()
        {
            if (_Port == null) return;
            _Port.Close();
            _Port.Dispose();
            _Port = null;
        }

        /// <summary>
        /// The first comma-separated field goes to StringHelper.TryParseIntDef with the current
        /// baud rate as fallback, and every field is then matched against the tokens below. For
        /// "9600,e,7,2,RTS" the tokens give even parity, 7 data bits, two stop bits and RTS
        /// handshake. Does nothing before Open.
        /// </summary>
        public override void SetConfig(string config)
        {
            if (_Port == null) return;
            string[] cfgs = config.Split(new char[] { ',' });
            _Port.BaudRate = StringHelper.TryParseIntDef(cfgs[0],_Port.BaudRate);
            // Handshake is reset on every call, so a config without "RTS" turns RTS handshaking
            // off; DtrEnable, by contrast, is only ever switched on here.
            _Port.Handshake = System.IO.Ports.Handshake.None;
            foreach (string c in cfgs)
            {
                if (c == "n") _Port.Parity = System.IO.Ports.Parity.None;
                if (c == "e") _Port.Parity = System.IO.Ports.Parity.Even;
                if (c == "o") _Port.Parity = System.IO.Ports.Parity.Odd;
                if (c == "7") _Port.DataBits = 7;
                if (c == "8") _Port.DataBits = 8;
                if (c == "1") _Port.StopBits = System.IO.Ports.StopBits.One;
                if (c == "2") _Port.StopBits = System.IO.Ports.StopBits.Two;
                if (c == "RTS") _Port.Handshake = System.IO.Ports.Handshake.RequestToSend;
                if (c == "DTR") _Port.DtrEnable = true;
            }
        }

        public override int Write(byte[] data)
        {
            if (_Port == null) return -1;
            if (!_Port.IsOpen) return -1;
            while (_Port.BytesToRead > 0) _Port.DiscardInBuffer();
            if (_Port.Handshake == System.IO.Ports.Handshake.RequestToSend ||
                        _Port.Handshake == System.IO.Ports.Handshake.RequestToSendXOnXOff)
            {
                int bitCount = data.Length * (_Port.DataBits + (int)_Port.StopBits + 1); // 11 bits for startbit + 8 datbits + stopbit(1) / 11 bits for startbit + stopbit(2) + 8 databits
                float sendTime = (float)bitCount / (float)_Port.BaudRate; // in seonds
                // The write timeout is the computed transfer time plus 10%. For 10 bytes at 19200
                // baud, 8N1: 10 × (8+1+1) = 100 bits, 100 / 19200 ≈ 0.0052 s, × 1100 ≈ 5.73,
                // rounded up to 6 ms. Without RTS handshake the timeout is -1, which means no
                // limit.
                int sendtimeMs = (int)(Math.Ceiling(sendTime * 1100));
                _Port.WriteTimeout = sendtimeMs;
            }
            else
                _Port.WriteTimeout = -1;
            _Port.Write(data, 0, data.Length);
            return data.Length;
        }


        /// <summary>
        /// Waits until at least length bytes are buffered or Ticks.TimedOut reports the timeout. If
        /// the bytes arrived, it reads up to length of them into data from offset 0 and returns the
        /// count. Otherwise it returns -1 and leaves the buffered bytes in place. data must hold at
        /// least length bytes.
        /// </summary>
        public override int Read(int length, ref byte[] data, int timeout)
        {
            if (_Port == null) return -1;
            if (!_Port.IsOpen) return -1;
            int sw = Environment.TickCount;
            while (_Port.BytesToRead < length && !Ticks.TimedOut(sw, timeout))
                System.Threading.Thread.Sleep(1);
            if (_Port.BytesToRead >= length)
            {
                _Port.ReadTimeout = timeout;
                return _Port.Read(data, 0, length);
            }
            return -1;
        }

        /// <summary>
        /// Waits the same way for a single byte, then returns everything buffered at that moment;
        /// the result is empty when the port is closed or nothing arrived in time.
        /// </summary>
        public override byte[] ReadAvailable(int timeout)
        {
            if (_Port == null) return new byte[0];
            if (!_Port.IsOpen) return new byte[0];
            int sw = Environment.TickCount;
            while (_Port.BytesToRead < 1 && !Ticks.TimedOut(sw, timeout))
                System.Threading.Thread.Sleep(1);
            if (_Port.BytesToRead >= 1)
            {
                byte[] ret = new byte[_Port.BytesToRead];
                _Port.Read(ret, 0, ret.Length);
                return ret;
            }
            return new byte[0];
        }

        public static string[] GetRS232Ports()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        /// <summary>
        /// Returns only the Devicename (USB) of the Ambilight Dongle when exact one USB port 
        /// containing AMB8665RO1x is connected to a Beaglebord
        /// </summary>
        /// <returns></returns>
        public static string GetExactlyOneAmb8665DongleLinuxBeaglebord()
        {
            // Returns the one /dev/ttyUSB* path only when exactly one such node exists and exactly
            // one USB device directory matching "?-?" has a product file starting with the checked
            // text; otherwise null. The directory lookups throw where /dev or the sysfs path is
            // missing.
            string[] ttyUsb = System.IO.Directory.GetFiles(@"/dev", "ttyUSB*");
            if (ttyUsb.Length == 1)
            {
                string[] usbDevs = System.IO.Directory.GetDirectories(@"/sys/bus/usb/devices", "?-?");
                int amb8665Cnt = 0;
                foreach (string f in usbDevs)
                {
                    string fn = System.IO.Path.Combine(f, "product");
                    if (System.IO.File.Exists(fn))
                    {
                        fn = System.IO.File.ReadAllText(fn).Trim();
                        if (fn.StartsWith("AMB8665-RO1")) amb8665Cnt++;
                    }
                }
                if (amb8665Cnt == 1) return ttyUsb[0];
            }
            return null;
        }

    }
}

/*
 * Applies the idle-close scheme of TCP_AutoClose to the USB driver. Read and Write stamp a
 * deadline under _Sync. A one-shot timer, armed 5 s after a successful Open and re-armed each
 * second, closes the handle once the deadline is 1 s past. Close() does nothing. The only checks
 * are the idle deadline and whether the handle is already zero.
 */
using System;

using System.Diagnostics;
using System.Threading;

using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
	public class USB_FTDI_AutoClose : USB_FTDI
	{
		private Timer _CloseTimer;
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

		public USB_FTDI_AutoClose(int hnd, string address)
			: base(hnd, address)
		{
			_CloseTimer = new Timer(TimerCloseCb);
			_Sync = new object();
			AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
		}

		public override Port.OpenResult Open(int maxWait)
		{
			lock (_Sync)
			{
				Port.OpenResult res = base.Open(maxWait);
				if (res == Port.OpenResult.OK) _CloseTimer.Change(5000, Timeout.Infinite);
				return res;
			}
		}

		public override void Close()
		{
			// As port closes automatically it will ignore the command.
		}

		public override int Read(int length, ref byte[] data, int timeout)
		{
			lock (_Sync)
			{
				// Stamps the deadline before the blocking native read, with the read timeout as
				// its margin. The timer also needs _Sync, so it cannot close the handle mid-read.
				_LastComTime = Environment.TickCount + timeout;
				return base.Read(length, ref data, timeout);
			}
		}

		public override int Write(byte[] data)
		{
			lock (_Sync)
			{
				_LastComTime = Environment.TickCount + 1000;
				return base.Write(data);
			}
		}

		/// <summary>
		/// The second test also stops the timer when the handle was closed some other way, such as
		/// through Close(bool). While restart stays true, the timer is re-armed for another check
		/// in 1 s.
		/// </summary>
		private void TimerCloseCb(object state)
		{
			lock (_Sync)
			{
				bool restart = true;
				try
				{
					if (IsOpen && Ticks.TimedOut(_LastComTime, 1000))
					{
						Debug.WriteLine(String.Format("USB_FTDI: Closing <{0}> after timeout", Address));
						restart = false;
						InternalClose();
					}
					if (!IsOpen && restart)
					{
						Debug.WriteLine(String.Format("USB_FTDI: Closing <{0}> UNKOWN REASON", Address));
						restart = false;
						InternalClose();
					}
				}
				catch (Exception) { /*ignore issues closing.*/ }
				finally
				{
					if (restart) _CloseTimer.Change(1000, Timeout.Infinite);
				}
			}
		}

		/// <summary>
		/// Backdates the deadline by 5 s so the callback closes an open handle, then disposes the
		/// timer.
		/// </summary>
		private void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			Debug.WriteLine(String.Format("USB_FTDI: Closing <{0}> DOMAIN_EXIT", Address));
			_LastComTime -= 5000;
			TimerCloseCb(null);
			_CloseTimer.Dispose();
		}
	}
}

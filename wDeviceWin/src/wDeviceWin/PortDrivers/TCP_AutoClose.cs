/*
 * Adds idle closing to the TCP driver. Each Read and Write records a deadline in _LastComTime, and
 * a one-shot timer closes the socket once that deadline is 1 s past or the peer has gone. The
 * timer is first armed 5 s after a successful Open and re-armed every second. Every entry point
 * locks _Sync, so the timer callback cannot close the socket in the middle of an I/O call. Close()
 * is ignored; the socket is released only by the timer, Close(bool) or process exit.
 */
using System;

using System.Diagnostics;

using System.Threading;
using galsaVex.PortDriver;
using System.Net.Sockets;

namespace wDeviceWin.PortDrivers
{
	public class TCP_AutoClose : TCP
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

		public TCP_AutoClose(int hnd, string address) : base(hnd, address)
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
				// The deadline lies the read timeout ahead of now, so a long read is not counted
				// as idle time.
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
		/// True when the socket is open but either a read poll reports it readable with nothing
		/// buffered, the usual sign that the peer closed the connection, or Connected has turned
		/// false.
		/// </summary>
		private bool IsInvalid()
		{
			return (IsOpen && ((_Socket.Poll(1, SelectMode.SelectRead) && (_Socket.Available == 0)) || _Socket.Connected == false));
		}

		/// <summary>
		/// Each closing branch clears restart so the timer stops. The last branch catches a socket
		/// that was closed some other way. Re-arming sits in finally, so an exception during the
		/// checks still keeps the timer running unless a branch had already cleared restart.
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
						Debug.WriteLine(String.Format("TCP: Closing <{0}> after timeout", Address));
						restart = false;
						InternalClose();
					}

					if (IsInvalid())
					{
						Debug.WriteLine(String.Format("TCP: Closing <{0}> after INVALID", Address));
						restart = false;
						InternalClose();
					}

					if (!IsOpen && restart)
					{
						Debug.WriteLine(String.Format("TCP: Closing <{0}> UNKOWN REASON", Address));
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
		/// Pushes the deadline 5 s into the past so the callback's idle test fires and closes an
		/// open socket, then disposes the timer.
		/// </summary>
		private void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			Debug.WriteLine(String.Format("TCP: Closing <{0}> DOMAIN_EXIT", Address));
			_LastComTime -= 5000;
			TimerCloseCb(null);
			_CloseTimer.Dispose();
		}
	}
}

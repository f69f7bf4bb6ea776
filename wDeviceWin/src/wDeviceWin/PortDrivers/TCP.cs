/*
 * Wraps a blocking IPv4 TCP socket as a port driver. The constructor splits an optional ":port"
 * suffix off the address. Open connects on a worker thread with a bounded wait, and Write, Read
 * and ReadAvailable poll the socket's Available count with one-millisecond sleeps until enough
 * bytes arrive or the timeout passes. Write throws away unread input before sending, so a later
 * Read sees only bytes that arrived after the request. Each I/O method returns -1 or an empty
 * array once the socket is null or disconnected, which is the state InternalClose leaves behind. A
 * static helper sends one UDP multicast datagram and collects the sender addresses of the replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;

using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
	public class TCP : PortBase
	{
		private string _Address;
		private int _TcpPort;
		/// <summary>
		/// Protected so TCP_AutoClose can poll the live socket; it is null whenever the port is
		/// closed.
		/// </summary>
		protected Socket _Socket;
		public override string Address { get { return _Address; } }
		public int TcpPort { get { return _TcpPort; } }
		public override bool IsOpen
		{
			get
			{
				if (_Socket == null) return false;
				return _Socket.Connected;
			}
		}

		public TCP(int hnd, string address) : base(hnd)
		{
			_Address = address;
			_TcpPort = 502;
			if (_Address.Contains(":"))
			{
				string[] ex = _Address.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
				_Address = ex[0];
				_TcpPort = int.Parse(ex[1]);
			}
		}

		/// <summary>
		/// Connect runs on its own thread so the wait can be bounded: if it has not finished within
		/// maxWait plus 2500 ms, the socket is closed, which leaves Connected false. Connect
		/// exceptions are swallowed, so the result rests only on Connected after two 50 ms pauses.
		/// On Error the socket is released through InternalClose.
		/// </summary>
		public override Port.OpenResult Open(int maxWait)
		{
			_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			Thread conThead = new Thread(() =>
			{
				try { _Socket.Connect(Address, TcpPort); }
				catch (Exception) { }
			}
			);
			conThead.Start();
			if (!conThead.Join(maxWait + 2500)) _Socket.Close();

			Thread.Sleep(50);
			bool x = _Socket.Connected;
			Thread.Sleep(50);
			x = _Socket.Connected;
			if (_Socket.Connected) return Port.OpenResult.OK;
			InternalClose();
			return Port.OpenResult.Error;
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
		/// Shuts down and disconnects the socket only if it is connected, then closes it. Each
		/// stage swallows its exceptions, and the field ends up null either way, which is what
		/// IsOpen and the I/O methods test.
		/// </summary>
		protected void InternalClose()
		{
			if (_Socket == null) return;
			try
			{
				if (_Socket.Connected)
				{
					_Socket.Shutdown(SocketShutdown.Both);
					_Socket.Disconnect(false);
				}
			}
			catch { }
			try
			{
				_Socket.Close();
				_Socket = null;
			}
			catch { }
			_Socket = null;
		}

		public override int Write(byte[] data)
		{
			if (_Socket == null) return -1;
			if (!_Socket.Connected) return -1;
			while (_Socket.Available > 0)
			{
				byte[] trash = new byte[_Socket.Available];
				_Socket.Receive(trash);
			}
			return _Socket.Send(data);
		}

		/// <summary>
		/// Waits until at least length bytes are buffered, then makes one Receive into data, which
		/// can take more than length, up to the array size. If the timeout passes first it returns
		/// -1 and leaves the buffered bytes for a later call.
		/// </summary>
		public override int Read(int length, ref byte[] data, int timeout)
		{
			if (_Socket == null) return -1;
			if (!_Socket.Connected) return -1;
			int s = Environment.TickCount;
			while (_Socket.Available < length)
				if (Ticks.TimedOut(s, timeout)) break;
				else Thread.Sleep(1);
			if (_Socket.Available >= length)
			{
				_Socket.ReceiveTimeout = timeout;
				int l = _Socket.Receive(data);
				return l;
			}
			return -1;
		}
		/// <summary>
		/// Returns whatever was buffered at the moment the first byte was seen, so a reply split
		/// across segments can come back in pieces over several calls.
		/// </summary>
		public override byte[] ReadAvailable(int timeout)
		{
			if (_Socket == null) return new byte[] { };
			if (!_Socket.Connected) return new byte[] { };
			int s = Environment.TickCount;
			while (_Socket.Available < 1)
				if (Ticks.TimedOut(s, timeout)) break;
				else Thread.Sleep(1);
			if (_Socket.Available >= 1)
			{
				byte[] data = new byte[_Socket.Available];
				_Socket.Receive(data);
				return data;
			}
			return new byte[] { };
		}

		public override void SetConfig(string config)
		{
		}

		public override bool IsModubsTCP()
		{
			return true;
		}

		/// <summary>
		/// Sends one datagram to the multicast group and port below, then keeps receiving until
		/// waitMs passes, collecting each reply's source address. The 100 ms receive timeout turns
		/// idle waits into caught exceptions so the deadline check still runs. A host that replies
		/// twice appears twice, and a failure in setup or sending returns whatever was gathered so
		/// far.
		/// </summary>
		public static List<IPAddress> GetDigiInterfaceAddresses(int waitMs = 5000)
		{
			List<IPAddress> addrs = new List<IPAddress>();
			try
			{
				byte[] dmFlash = { 0x44, 0x49, 0x47, 0x49, 0x00, 0x01, 0x00, 0x06, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, };
				using (Socket UdpListener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
				{
					UdpListener.ReceiveTimeout = 100;
					EndPoint BroadcastEndpoint = new IPEndPoint(IPAddress.Parse("224.0.5.128"), 2362);
					UdpListener.SendTo(dmFlash, dmFlash.Length, SocketFlags.None, BroadcastEndpoint);

					byte[] recData = new byte[125];
					EndPoint recEP = new IPEndPoint(0, 0);
					int t = Environment.TickCount;
					do
					{
						try
						{
							UdpListener.ReceiveFrom(recData, ref recEP);
							IPAddress addr = ((IPEndPoint)recEP).Address;
							addrs.Add(addr);
						}
						catch (Exception)
						{
							// ignore exceptions probably from timeouts
						}
					} while (!Ticks.TimedOut(t, waitMs));
				}
			}
			catch (Exception)
			{
				// ignore any exception on UDP search 
			}
			// Orders the list by the numeric value of each address.
			addrs.Sort((a, b) => a.Address.CompareTo(b.Address));
			return addrs;
		}

	}
}

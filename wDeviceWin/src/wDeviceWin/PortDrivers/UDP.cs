using System;
using System.Linq;
using System.Threading;

using System.Net;
using System.Net.Sockets;

using galsaVex.PortDriver;
using System.Runtime.CompilerServices;

namespace wDeviceWin.PortDrivers
{
	public class UDP : PortBase
	{
		private string _Address;
		private int _UdpPort;
		private IPEndPoint _EndPoint;
		private UdpClient _Udp;
		public override string Address { get { return _Address; } }
		public int UdpPort { get { return _UdpPort; } }
		public override bool IsOpen
		{
			get
			{
				if (_Udp == null) return false;
				else return true;
			}
		}

		public UDP(int hnd, string address) : base(hnd)
		{
			_Address = address;
			// default port
			_UdpPort = 502;
			if (_Address.Contains(":"))
			{
				string[] ex = _Address.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
				_Address = ex[0];
				_UdpPort = int.Parse(ex[1]);
			}
		}

		/// <summary>
		/// IPAddress.Parse accepts only literal addresses, so a host name fails here, and Open
		/// returns Error after clearing the client. A first address byte from 224 through 239 marks
		/// an IPv4 multicast address.
		/// </summary>
		public override Port.OpenResult Open(int maxWait)
		{
			try
			{
				_Udp = new UdpClient();
				_EndPoint = new IPEndPoint(IPAddress.Parse(_Address), _UdpPort);
				if (_Address.Equals("255.255.255.255"))
					_Udp.EnableBroadcast = true;
				byte lsbOfIp = _EndPoint.Address.GetAddressBytes()[0];
				if (lsbOfIp >= 224 && lsbOfIp <= 239)
					_Udp.JoinMulticastGroup(_EndPoint.Address);
				return Port.OpenResult.OK;
			}
			catch
			{
				Close();
				return Port.OpenResult.Error;
			}
		}

		public override void Close()
		{
			if (_Udp == null) return;
			try
			{
				_Udp.Close();
				_Udp = null;
			}
			catch { }
			_Udp = null;
		}

		public override void Close(bool forcedClose)
		{
			Close();
		}

		/// <summary>
		/// Each Receive removes one whole datagram and overwrites _EndPoint with its sender, so
		/// Send targets the endpoint last written.
		/// </summary>
		public override int Write(byte[] data)
		{
			if (_Udp == null) return -1;
			// flush the input buffer
			while (_Udp.Available > 0)
			{
				byte[] trash = new byte[_Udp.Available];
				_Udp.Receive(ref _EndPoint);
			}
			return _Udp.Send(data, data.Length, _EndPoint);
		}

		/// <summary>
		/// Waits until Available reaches length, then replaces data with one whole datagram and
		/// returns its size, which can differ from length. It returns -1 when the timeout passes
		/// first.
		/// </summary>
		public override int Read(int length, ref byte[] data, int timeout)
		{
			if (_Udp == null) return -1;

			int st = Environment.TickCount;
			while (_Udp.Available < length)
				if (Ticks.TimedOut(st, timeout)) break;
				else Thread.Sleep(1);
			if (_Udp.Available >= length)
			{
				data = _Udp.Receive(ref _EndPoint);
				return data.Length;
			}
			return -1;
		}

		/// <summary>
		/// Waits up to timeout for a datagram and returns it whole; an empty array means nothing
		/// arrived or the port is closed.
		/// </summary>
		public override byte[] ReadAvailable(int timeout)
		{
			if (_Udp == null) return new byte[] { };
			int st = Environment.TickCount;
			while (_Udp.Available < 1)
				if (Ticks.TimedOut(st, timeout)) break;
				else Thread.Sleep(1);
			if (_Udp.Available >= 1)
				return _Udp.Receive(ref _EndPoint);
			return new byte[] { };
		}

		public override void SetConfig(string config)
		{
		}

		public override bool IsModubsTCP()
		{
			return true;
		}
	}
}

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;

using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
	/// <summary>
	/// Socket-based async port that connects to one TCP host and reports itself as Modbus TCP.
	/// </summary>
	public class TCPAsync : PortBaseAsync
	{
		private string _Address;
		private int _TcpPort;
		private Socket _Socket;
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

		public TCPAsync(int hnd, string address) : base(hnd)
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
		/// Gives up after maxWait plus 2500 ms, as TCP does; a failed connect leaves the port
		/// closed.
		/// </summary>
		public override async Task<Port.OpenResult> OpenAsync(int maxWait, CancellationToken cancellationToken)
		{
			_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
				{
					timeout.CancelAfter(maxWait + 2500);
					await _Socket.ConnectAsync(Address, TcpPort, timeout.Token);
				}
			}
			catch (Exception) { }
			if (_Socket.Connected) return Port.OpenResult.OK;
			InternalClose();
			return Port.OpenResult.Error;
		}

		public override Task CloseAsync(CancellationToken cancellationToken, bool forcedlose = false)
		{
			InternalClose();
			return Task.CompletedTask;
		}

		private void InternalClose()
		{
			if (_Socket == null) return;
			try
			{
				if (_Socket.Connected)
				{
					_Socket.Shutdown(SocketShutdown.Both);
				}
			}
			catch { }
			try
			{
				_Socket.Close();
			}
			catch { }
			_Socket = null;
		}

		public override async Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken)
		{
			if (_Socket == null) return -1;
			if (!_Socket.Connected) return -1;
			// Stale bytes left over from an earlier exchange are discarded first so the next read
			// sees only the reply to this request.
			while (_Socket.Available > 0)
			{
				byte[] trash = new byte[_Socket.Available];
				_Socket.Receive(trash);
			}
			return await _Socket.SendAsync(data, SocketFlags.None, cancellationToken);
		}

		/// <summary>
		/// Waits until length bytes are buffered or timeout expires; an empty array means they did
		/// not arrive.
		/// </summary>
		public override async Task<byte[]> ReadAsync(int length, int timeout, CancellationToken cancellationToken)
		{
			if (_Socket == null) return new byte[] { };
			int s = Environment.TickCount;
			while (_Socket.Available < length)
				if (Ticks.TimedOut(s, timeout)) break;
				else await Task.Delay(1, cancellationToken);
			if (_Socket.Available >= length)
			{
				byte[] data = new byte[length];
				await _Socket.ReceiveAsync(data, SocketFlags.None, cancellationToken);
				return data;
			}
			return new byte[] { };
		}

		/// <summary>
		/// Waits up to timeout for the first byte, then returns everything buffered at that moment.
		/// </summary>
		public override async Task<byte[]> ReadAvailableAsync(int timeout, CancellationToken cancellationToken)
		{
			if (_Socket == null) return new byte[] { };
			int s = Environment.TickCount;
			while (_Socket.Available < 1)
				if (Ticks.TimedOut(s, timeout)) break;
				else await Task.Delay(1, cancellationToken);
			if (_Socket.Available >= 1)
			{
				byte[] data = new byte[_Socket.Available];
				await _Socket.ReceiveAsync(data, SocketFlags.None, cancellationToken);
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
	}
}

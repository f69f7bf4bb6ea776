/*
 * Task-based twin of PellaRa built on PortAsync, whose ReadAsync is asked for an exact byte count
 * and whose result length is used as the number of bytes received. Every await passes the caller's
 * cancellation token on to the port or stream. Writes frame requests exactly as the synchronous
 * class does, and status values come from PellaRa.Status so both classes share one error
 * vocabulary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

using galsaVex.Model;

namespace galsaVex.PortDriver
{
	/// <summary>
	/// Async copy of PellaRa with the same framing and checks; read results come back as
	/// a (Status, data) tuple, and data is null on every error.
	/// </summary>
	public class PellaRaAsync
	{
		protected const ushort PROTOCOL_ID = 0;

		/// <summary>
		/// modbus slave address
		/// </summary>
		public byte Address { get; set; }

		/// <summary>
		/// Switches requests and reply checks from function code 100 to 101.
		/// </summary>
		public bool RedirectToProbe { get; set; }

		public async Task WriteMessageAsync(int handle, byte command, CancellationToken cancellationToken)
		{
			await WriteMessageAsync(handle, command, new byte[0], cancellationToken);
		}

		/// <summary>
		/// Address, function, 2-byte length, command, data; TCP prepends MBAP with the handle's low
		/// 16 bits as transaction id and length 5 + data, RTU appends CRC16 in BitConverter order.
		/// Two data bytes make a 13-byte TCP frame or a 9-byte RTU frame.
		/// </summary>
		public async Task WriteMessageAsync(int handle, byte command, byte[] data, CancellationToken cancellationToken)
		{
			ushort trans_id = Convert.ToUInt16(handle & 0x0000ffff);
			byte func = RedirectToProbe ? (byte)101 : (byte)100;
			List<byte> req = new List<byte>();
			req.Add(Address);
			req.Add(func);
			req.AddRange(Convert.ToUInt16(data.Length).GetModbusBytes());
			req.Add(command);
			if (data.Length > 0)
			{
				req.AddRange(data);
			}

			if (PortAsync.GetDriver(handle).IsModubsTCP())
			{
				byte[] id = trans_id.GetModbusBytes();
				req.InsertRange(0, trans_id.GetModbusBytes());
				req.InsertRange(2, ((ushort)0).GetModbusBytes());
				req.InsertRange(4, Convert.ToUInt16(data.Length + 5).GetModbusBytes());
			}
			else
			{
				req.AddRange(BitConverter.GetBytes(CRC16.CalcCRC16(req.ToArray(), 0, req.Count)));
			}

			DebugMessage("Write", req.ToArray());
			await PortAsync.WriteAsync(handle, req.ToArray(), cancellationToken);
		}

		/// <summary>
		/// Stream variant: framing chosen by tcpudp, transaction id fixed at 1, no trace.
		/// </summary>
		public async Task WriteMessageToStreamAsync(bool tcpudp, byte command, byte[] data, Stream write, CancellationToken cancellationToken)
		{
			ushort trans_id = Convert.ToUInt16(1);
			byte func = RedirectToProbe ? (byte)101 : (byte)100;
			List<byte> req = new List<byte>();
			req.Add(Address);
			req.Add(func);
			req.AddRange(Convert.ToUInt16(data.Length).GetModbusBytes());
			req.Add(command);
			if (data.Length > 0)
			{
				req.AddRange(data);
			}

			if (tcpudp)
			{
				byte[] id = trans_id.GetModbusBytes();
				req.InsertRange(0, trans_id.GetModbusBytes());
				req.InsertRange(2, ((ushort)0).GetModbusBytes());
				req.InsertRange(4, Convert.ToUInt16(data.Length + 5).GetModbusBytes());
			}
			else
			{
				req.AddRange(BitConverter.GetBytes(CRC16.CalcCRC16(req.ToArray(), 0, req.Count)));
			}

			await write.WriteAsync(req.ToArray(), 0, req.Count, cancellationToken);
		}

		/// <summary>
		/// Dispatches on the handle's driver; both parsers get the timeout and token.
		/// </summary>
		public async Task<Tuple<PellaRa.Status, byte[]>> ReadMessageAsync(int handle, byte command, int timeout, CancellationToken cancellationToken)
		{
			if (PortAsync.GetDriver(handle).IsModubsTCP())
			{
				return await ReadTcpMessageAsync(handle, command, timeout, cancellationToken);
			}
			else
			{
				return await ReadRtuMessageAsync(handle, command, timeout, cancellationToken);
			}
		}

		async Task<Tuple<PellaRa.Status, byte[]>> ReadTcpMessageAsync(int handle, byte command, int timeout, CancellationToken cancellationToken)
		{
			byte[] response = null;
			int response_len = 0;
			// An empty result counts as a timeout; more than 6 bytes means the frame came in one
			// piece and the excess must equal the MBAP length.
			var headerDataResult = await PortAsync.ReadAsync(handle, 6, timeout, cancellationToken);
			var header = headerDataResult;
			int len = header.Length;
			if (len <= 0)
			{
				return Tuple.Create(PellaRa.Status.RX_TIMEOUT, (byte[])null);
			}
			else if (len >= 6) //großer Lesepuffer evtl
			{
				DebugMessage("Read MBAP Header", header);
				// Transaction id must equal the handle's low 16 bits and protocol id 0, else
				// WRONG_TRANSACTION_ID.
				if (header.GetModbusUInt16(0) != (handle & 0xffff))
				{
					return Tuple.Create(PellaRa.Status.WRONG_TRANSACTION_ID, (byte[])null);
				}

				if (header.GetModbusUInt16(2) != 0)
				{
					return Tuple.Create(PellaRa.Status.WRONG_TRANSACTION_ID, (byte[])null);
				}

				response_len = header.GetModbusUInt16(4);
				// Below 5 the reply cannot hold address, function, length and command.
				if (response_len < 5)
				{
					return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
				}
			}
			else
			{
				return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
			}

			if (len == 6)
			{
				// Second read for the body; a shorter result fails the length check below.
				response = await PortAsync.ReadAsync(handle, response_len, timeout, cancellationToken);
				len = response.Length;
				DebugMessage("Read", response);
			}
			else //großer Lesepuffer evtl.
			{
				if (len - 6 != response_len)
				{
					return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
				}

				response = new byte[response_len];
				Array.Copy(header, 6, response, 0, response_len);
				len -= 6;
			}

			if (len != response_len)
			{
				return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
			}

			// Address 0 accepts any unit.
			if ((response[0] != Address) && (Address > 0))
			{
				return Tuple.Create(PellaRa.Status.WRONG_RESPONSE_ADDRESS, (byte[])null);
			}

			if ((response[1] != (RedirectToProbe ? 101 : 100)))
			{
				return Tuple.Create(PellaRa.Status.WRONG_RESPONSE_FUNCTION_CODE, (byte[])null);
			}

			// Read in Modbus byte order, the same order the length field is written in.
			ushort dlen = response.GetModbusUInt16(2);
			if (dlen != (response.Length - 5))
			{
				return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
			}

			byte res_command = response[4];
			// Bit 7 on the echoed command marks an exception, and the next byte is the device
			// status, e.g. 4 maps to WriteProtectedPaired.
			if ((res_command & 0x80) > 0) //Exception
			{
				if (response.Length < 6)
				{
					return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
				}

				return Tuple.Create((PellaRa.Status)response[5], (byte[])null);
			}
			else if (res_command != command)
			{
				return Tuple.Create(PellaRa.Status.WrongResponseCommand, (byte[])null);
			}

			// at least we've got dlen bytes...
			var data = new byte[dlen];
			// Payload is the dlen bytes after the 5-byte PDU head.
			Array.Copy(response, 5, data, 0, dlen);
			return Tuple.Create(PellaRa.Status.NO_ERROR, data);
		}
		
		/// <summary>
		/// RTU: exactly 4 header bytes, then dataLength + 3 bytes for command, data and CRC; any
		/// other header size is a length error.
		/// </summary>
		async Task<Tuple<PellaRa.Status, byte[]>> ReadRtuMessageAsync(int handle, byte command, int timeout, CancellationToken cancellationToken)
		{
			int dataLength = 0;
			var headerDataResult = await PortAsync.ReadAsync(handle, 4, timeout, cancellationToken);
			byte[] header = headerDataResult;
			int len = header.Length;
			if (len <= 0)
			{
				return Tuple.Create(PellaRa.Status.RX_TIMEOUT, (byte[])null);
			}
			else if (len == 4)
			{
				DebugMessage("Read Header", header);
				if ((header[0] != Address) && (Address > 0))
				{
					return Tuple.Create(PellaRa.Status.WRONG_RESPONSE_ADDRESS, (byte[])null);
				}

				if ((header[1] != (RedirectToProbe ? 101 : 100)))
				{
					return Tuple.Create(PellaRa.Status.WRONG_RESPONSE_FUNCTION_CODE, (byte[])null);
				}
				else
				{
					dataLength = header.GetModbusUInt16(2);
				}
			}
			else
			{
				return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
			}

			var responseDataResult = await PortAsync.ReadAsync(handle, dataLength + 3, timeout, cancellationToken);
			var response = responseDataResult;
			len = response.Length;
			DebugMessage("Read ", response);
			if (len != dataLength + 3)
			{
				return Tuple.Create(PellaRa.Status.WRONG_MESSAGE_LEN, (byte[])null);
			}

			// CRC continues from the header over the body without its last two bytes and is
			// compared in BitConverter order, as it was written.
			ushort rcrc = BitConverter.ToUInt16(response, response.Length - 2);
			ushort crc = CRC16.CalcCRC16(header);
			crc = CRC16.CalcCRC16(crc, response, 0, response.Length - 2);
			if (rcrc != crc)
			{
				return Tuple.Create(PellaRa.Status.WRONG_CRC, (byte[])null);
			}

			byte indicator = response[0];
			// In an RTU exception the status byte follows the command byte directly.
			if ((indicator & 0x80) > 0)
			{
				return Tuple.Create((PellaRa.Status)response[1], (byte[])null);
			}
			else if (indicator != command)
			{
				return Tuple.Create(PellaRa.Status.WrongResponseCommand, (byte[])null);
			}

			// at least we've got dlen bytes...
			var data = new byte[dataLength];
			Array.Copy(response, 1, data, 0, dataLength);
			return Tuple.Create(PellaRa.Status.NO_ERROR, data);
		}

		/// <summary>
		/// Dash-separated hex dump with time of day, sent only to the debug output.
		/// </summary>
		void DebugMessage(string name, byte[] data)
		{
			StringBuilder str = new StringBuilder();
			foreach (var item in data)
			{
				if (str.Length > 0)
				{
					str.Append("-");
				}

				str.Append(string.Format("{0:X2}", item));
			}

            System.Diagnostics.Debug.WriteLine(name + ": " + str.ToString() + ";" + DateTime.Now.ToString("H:mm:ss.ffff"));
		}
	}
}

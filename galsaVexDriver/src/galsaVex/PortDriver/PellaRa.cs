/*
 * Frames and parses a Modbus-style request and reply using function code 100, or 101 when
 * RedirectToProbe is set, carrying a command byte and a length-prefixed data block. Requests go
 * through Port, as Modbus TCP with an MBAP header or as RTU with a trailing CRC16 depending on the
 * handle's driver, or to any Stream. ReadMessage picks the matching parser, which checks header,
 * address, function code, lengths, CRC or transaction id and the exception flag before copying the
 * data out. A reply is matched to its request through the handle, whose low 16 bits are the TCP
 * transaction id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using galsaVex.Model;

namespace galsaVex.PortDriver
{
	public class PellaRa
	{
     /// <summary>
     /// Errors
     /// </summary>
        public enum Status
        {
            /// <summary>
            /// Positive values match status bytes a device returns in an exception reply, 0 is
            /// success, and the negative values are local results.
            /// </summary>
            WriteProtectedPaired = 4,
            WriteProtected = 3,
            ParameterError = 2,
            CommandUnknown = 1,

            NO_ERROR = 0,
            RX_TIMEOUT = -1,
            WRONG_TRANSACTION_ID = -2,
            WRONG_PROTOCOL_ID = -3,
            WRONG_RESPONSE_UNIT_ID = -4,
            WRONG_RESPONSE_FUNCTION_CODE = -5,
            WRONG_MESSAGE_LEN = -6,
            WRONG_RESPONSE_ADDRESS = -7,
            WRONG_RESPONSE_REGISTERS = -8,
            WRONG_RESPONSE_VALUE = -9,
            WRONG_CRC = -10,
            WRONG_LRC = -11,
            START_CHAR_NOT_FOUND = -12,
            END_CHARS_NOT_FOUND = -13,
            WRONG_RESPONSE_AND_MASK = -14,
            WRONG_RESPONSE_OR_MASK = -15,
            THREAD_BLOCK_REQUEST = -16,
            WRONG_WRITE_SINGLE_COIL_VALUE = -17,
            TOO_MANY_REGISTERS_REQUESTED = -18,
            ZERO_REGISTERS_REQUESTED = -19,
            EXCEPTION_ILLEGAL_FUNCTION = -20,
            EXCEPTION_ILLEGAL_DATA_ADDRESS = -21,
            EXCEPTION_ILLEGAL_DATA_VALUE = -22,
            EXCEPTION_SLAVE_DEVICE_FAILURE = -23,
            EXCEPTION_ACKNOWLEDGE = -24,
            EXCEPTION_SLAVE_DEVICE_BUSY = -25,
            EXCEPTION_MEMORY_PARITY_ERROR = -26,
            EXCEPTION_GATEWAY_PATH_UNAVAILABLE = -27,
            EXCEPTION_GATEWAY_TARGET_DEVICE_FAILED_TO_RESPOND = -28,
            WRONG_REGISTER_ADDRESS = -29,
            Undefined = -100,
            CouldNotConnect = -101,
            SwException = -102,
            WrongResponseCommand = -103,
            ReadCommandUndefined = -200,
            WriteCommandUndefined = -201,
            CommandUndefined = -202,
        }

        protected const ushort PROTOCOL_ID = 0;

		/// <summary>
		/// modbus slave address
		/// </summary>
		public byte Address { get; set; }

		/// <summary>
		/// Switches both request building and reply checks from function code 100 to 101.
		/// </summary>
		public bool RedirectToProbe { get; set; }

		public void WriteMessage(int handle, byte command)
		{
			WriteMessage(handle, command, new byte[0]);
		}

		public void WriteMessage(int handle, byte command, byte[] data)
		{
			ushort trans_id = Convert.ToUInt16(handle & 0x0000ffff);
			byte func = RedirectToProbe ? (byte)101 : (byte)100;
			// PDU layout is address, function, 2-byte data length, command, then data, so the
			// fixed part is 5 bytes.
			List<byte> req = new List<byte>();
			req.Add(Address);
			req.Add(func);
			req.AddRange(Convert.ToUInt16(data.Length).GetModbusBytes());
			req.Add(command);
			if (data.Length > 0)
			{
				req.AddRange(data);
			}

			// TCP prepends the 6-byte MBAP header (transaction id, protocol 0, length of the 5 +
			// data bytes that follow), so 3 data bytes give length 8 and a 14-byte frame. RTU
			// instead appends the CRC16 of the PDU in BitConverter's machine byte order, 10 bytes
			// for the same request.
			if (Port.GetDriver(handle).IsModubsTCP())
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
			Port.Write(handle, req.ToArray());
		}

		/// <summary>
		/// Same framing for an arbitrary stream, chosen by tcpudp rather than the port driver, with
		/// transaction id fixed at 1 and no debug trace.
		/// </summary>
		public void WriteMessageToStream(bool tcpudp, byte command, byte[] data, Stream write)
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

			write.Write(req.ToArray(), 0, req.Count);
		}

		public Status ReadMessage(int handle, byte command, int timeout, ref byte[] data)
		{
			if (Port.GetDriver(handle).IsModubsTCP())
			{
				return ReadTcpMessage(handle, command, timeout, ref data);
			}
			else
			{
				return ReadRtuMessage(handle, command, timeout, ref data);
			}
		}

		/// <summary>
		/// Reads the 6-byte MBAP header first; Port.Read takes the buffer by ref, and a count above
		/// 6 is taken as the whole frame arriving in one read, where the bytes after the header
		/// must equal the announced length.
		/// </summary>
		Status ReadTcpMessage(int handle, byte command, int timeout, ref byte[] data)
		{
			int len = 0;
			byte[] response = null;
			byte[] header = new byte[6];
			int response_len = 0;
			len = Port.Read(handle, ref header, timeout);
			if (len <= 0)
			{
				return Status.RX_TIMEOUT;
			}
			else if (len >= 6) //großer Lesepuffer evtl
			{
				DebugMessage("Read MBAP Header", header);
				// Transaction id must equal the handle's low 16 bits and the protocol id must be
				// 0; both mismatches report WRONG_TRANSACTION_ID.
				if (header.GetModbusUInt16(0) != (handle & 0xffff))
				{
					return Status.WRONG_TRANSACTION_ID;
				}

				if (header.GetModbusUInt16(2) != 0)
				{
					return Status.WRONG_TRANSACTION_ID;
				}

				response_len = header.GetModbusUInt16(4);
				// Fewer than 5 bytes cannot hold address, function, length and command.
				if (response_len < 5)
				{
					return Status.WRONG_MESSAGE_LEN;
				}

				response = new byte[response_len];
			}
			else
			{
				return Status.WRONG_MESSAGE_LEN;
			}

			if (len == 6)
			{
				len = Port.Read(handle, ref response, timeout);
				DebugMessage("Read", response);
			}
			else //großer Lesepuffer evtl.
			{
				if ((len - 6 != response_len) || (header.Length - 6 < response_len))
				{
					return Status.WRONG_MESSAGE_LEN;
				}

				Array.Copy(header, 6, response, 0, response_len);
				len -= 6;
			}

			// Also catches a short second read.
			if (len != response_len)
			{
				return Status.WRONG_MESSAGE_LEN;
			}

			// An Address of 0 accepts a reply from any unit.
			if ((response[0] != Address) && (Address > 0))
			{
				return Status.WRONG_RESPONSE_ADDRESS;
			}

			if ((response[1] != (RedirectToProbe ? 101 : 100)))
			{
				return Status.WRONG_RESPONSE_FUNCTION_CODE;
			}

			// This inner length is read through GetModbusUInt16, like the MBAP fields.
			ushort dlen = response.GetModbusUInt16(2);
			if (dlen != (response.Length - 5))
			{
				return Status.WRONG_MESSAGE_LEN;
			}

			byte res_command = response[4];
			// Bit 7 set on the echoed command marks an exception reply, whose next byte is cast to
			// Status, e.g. 3 becomes WriteProtected.
			if ((res_command & 0x80) > 0) //Exception
			{
				if (response.Length < 6)
				{
					return Status.WRONG_MESSAGE_LEN;
				}

				return (Status)response[5];
			}
			else if (res_command != command)
			{
				return Status.WrongResponseCommand;
			}

			// at least we've got dlen bytes...
			data = new byte[dlen];
			// Only on success is data replaced, with a new array of the dlen bytes after the
			// command; on any error it stays as passed.
			Array.Copy(response, 5, data, 0, dlen);           
			return Status.NO_ERROR;
			
		}
		
		/// <summary>
		/// RTU reply: a 4-byte header (address, function, data length), then dataLength + 3 bytes
		/// of command, data and 2-byte CRC, so dataLength 3 reads 6 more bytes. A first read of any
		/// size but 4 is a length error.
		/// </summary>
		Status ReadRtuMessage(int handle, byte command, int timeout, ref byte[] data)
		{
			int len = 0;
			byte[] response = null;
			int dataLength = 0;
			byte[] header = new byte[4];
			len = Port.Read(handle, ref header, timeout);
			if (len <= 0)
			{
				return Status.RX_TIMEOUT;
			}
			else if (len == 4)
			{
				DebugMessage("Read Header", header);
				if ((header[0] != Address) && (Address > 0))
				{
					return Status.WRONG_RESPONSE_ADDRESS;
				}

				if ((header[1] != (RedirectToProbe ? 101 : 100)))
				{
					return Status.WRONG_RESPONSE_FUNCTION_CODE;
				}
				else
				{
					dataLength = header.GetModbusUInt16(2);
					response = new byte[dataLength + 3];
				}
			}
			else
			{
				return Status.WRONG_MESSAGE_LEN;
			}

	    len = Port.Read(handle, ref response, timeout);
			DebugMessage("Read ", response);
			if (len != response.Length)
			{
				return Status.WRONG_MESSAGE_LEN;
			}

			// CRC runs over the header and then the body minus its last two bytes, compared in the
			// byte order WriteMessage appends it.
			ushort rcrc = BitConverter.ToUInt16(response, response.Length - 2);
			ushort crc = CRC16.CalcCRC16(header);
			crc = CRC16.CalcCRC16(crc, response, 0, response.Length - 2);
			if (rcrc != crc)
			{
				return Status.WRONG_CRC;
			}

			byte indicator = response[0];
			// In an RTU exception the status byte follows the command byte directly.
			if ((indicator & 0x80) > 0)
			{
				return (Status)response[1];
			}
			else if (indicator != command)
			{
				return Status.WrongResponseCommand;
			}

			// at least we've got dlen bytes...
			data = new byte[dataLength];
			Array.Copy(response, 1, data, 0, dataLength);          
			return Status.NO_ERROR;
		}

		/// <summary>
		/// Logs bytes as dash-separated hex with the time of day to the debug output; address 1
		/// with function 100 starts 01-64.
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

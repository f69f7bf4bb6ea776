/*
 * Drives a USB serial adapter through the native ftd2xx library by P/Invoke, naming a device
 * either by a numeric location ID or by "SN_" plus its serial number. Open stores the device
 * handle in _FtHandle, where zero means closed. SetConfig must follow Open to apply baud rate and
 * framing; Write, Read and ReadAvailable then use the handle and throw IOException on any non-OK
 * status. Static helpers list the attached devices as FT_DEVICE_INFO records and turn them back
 * into address strings in the two forms the constructor accepts, so a listed name can be passed
 * straight to a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

using galsaVex.PortDriver;

namespace wDeviceWin.PortDrivers
{
	public class USB_FTDI : PortBase
	{
		/// <summary>
		/// Open-mode flags for FT_OpenEx and purge masks for FT_Purge.
		/// </summary>
		private static readonly uint FT_OPEN_BY_SERIAL_NUMBER = 0x00000001;
		private static readonly uint FT_OPEN_BY_DESCRIPTION = 0x00000002;
		private static readonly uint FT_OPEN_BY_LOCATION = 0x00000004;
		private static readonly uint FT_PURGE_RX = 1 << 0;
		private static readonly uint FT_PURGE_TX = 1 << 1;

		/// <summary>
		/// Flow, parity, data-bit and stop-bit values that SetConfig chooses from.
		/// </summary>
		private static readonly uint FT_FLOW_NONE = 0x0;
		private static readonly byte FT_PARITY_NONE = 0;
		private static readonly byte FT_PARITY_ODD = 1;
		private static readonly byte FT_PARITY_EVEN = 2;
		private static readonly byte FT_PARITY_MARK = 3;
		private static readonly byte FT_PARITY_SPACE = 4;
		private static readonly byte FT_BITS_8 = 8;
		private static readonly byte FT_BITS_7 = 7;
		private static readonly byte FT_STOP_BITS_1 = 0;
		private static readonly byte FT_STOP_BITS_2 = 2;

		/// <summary>
		/// Each import returns a status as int, where zero is FT_STATUS.FT_OK; device handles
		/// travel as uint.
		/// </summary>
		[DllImport("ftd2xx.dll")]
		private static extern int FT_CreateDeviceInfoList(ref int lpdwNumDevs);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_GetDeviceInfoDetail(int dwIndex, ref uint lpdwFlags, ref uint lpdwType, ref uint lpdwID, ref uint lpdwLocId, byte[] pcSerialNumber, byte[] pcDescription, ref uint FT_HANDLE);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_OpenEx(IntPtr openArgs, uint openMode, ref uint FT_HANDLE);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_Close(uint ftHandle);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_SetBaudRate(uint ftHandle, int baudrate);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_SetDataCharacteristics(uint ftHandle, byte length, byte stopBits, byte parity);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_SetFlowControl(uint ftHandle, uint mode, byte xon, byte xoff);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_Purge(uint ftHandle, uint mask);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_SetTimeouts(uint ftHandle, uint readTo, uint writeTo);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_Write(uint ftHandle, byte[] data, int length, ref int writeCount);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_Read(uint ftHandle, byte[] data, int length, ref int readCount);

		[DllImport("ftd2xx.dll")]
		private static extern int FT_GetQueueStatus(uint ftHandle, ref int availableCount);

		/// <summary>
		/// A recognised address sets at most one of these two fields; when neither is set, Open
		/// returns Error.
		/// </summary>
		private int? _PortLocationID;
		private string _PortSerial;
		private uint _FtHandle;

		public enum FT_STATUS : uint
		{
			FT_OK = 0,
			FT_INVALID_HANDLE,
			FT_DEVICE_NOT_FOUND,
			FT_DEVICE_NOT_OPENED,
			FT_IO_ERROR,
			FT_INSUFFICIENT_RESOURCES,
			FT_INVALID_PARAMETER,
			FT_INVALID_BAUD_RATE,

			FT_DEVICE_NOT_OPENED_FOR_ERASE,
			FT_DEVICE_NOT_OPENED_FOR_WRITE,
			FT_FAILED_TO_WRITE_DEVICE,
			FT_EEPROM_READ_FAILED,
			FT_EEPROM_WRITE_FAILED,
			FT_EEPROM_ERASE_FAILED,
			FT_EEPROM_NOT_PRESENT,
			FT_EEPROM_NOT_PROGRAMMED,
			FT_INVALID_ARGS,
			FT_NOT_SUPPORTED,
			FT_OTHER_ERROR
		};

		/// <summary>
		/// GetDeviceInfoList casts the raw device type into this enum.
		/// </summary>
		public enum FT_DEVICE : uint
		{
			FT_DEVICE_232BM = 0,
			FT_DEVICE_232AM,
			FT_DEVICE_100AX,
			FT_DEVICE_UNKNOWN,
			FT_DEVICE_2232C,
			FT_DEVICE_232R,
			FT_DEVICE_2232H,
			FT_DEVICE_4232H,
			FT_DEVICE_232H,
			FT_DEVICE_X_SERIES,
		};

		/// <summary>
		/// Yields the same strings the constructor parses, or "???" when neither form was
		/// recognised.
		/// </summary>
		public override string Address
		{
			get
			{
				if (_PortLocationID.HasValue) return _PortLocationID.Value.ToString();
				if (_PortSerial != null) return string.Format("SN_{0}", _PortSerial);
				return "???";
			}
		}

		public override bool IsOpen { get { return _FtHandle != 0; } }

		/// <summary>
		/// An address starting with "SN_" selects the device by serial and an integer selects it by
		/// location; anything else, null included, leaves both unset.
		/// </summary>
		public USB_FTDI(int hnd, string addr)
			: base(hnd)
		{
			_FtHandle = 0;
			int pln;
			if ((addr?.StartsWith("SN_") ?? false))
			{
				_PortSerial = addr.Substring(3);
				_PortLocationID = null;
			}
			else if (int.TryParse(addr, out pln))
			{
				_PortLocationID = pln;
				_PortSerial = null;
			}
		}

		/// <summary>
		/// A location ID is passed as the pointer value itself and a serial as an unmanaged ANSI
		/// copy of the string, each with its matching open-mode flag. A failed status or any
		/// exception, for example a missing ftd2xx.dll, leaves the handle at zero and returns
		/// Error.
		/// </summary>
		public override Port.OpenResult Open(int maxWait)
		{
			if (!_PortLocationID.HasValue && _PortSerial == null)
				return Port.OpenResult.Error;

			try
			{
				int stat = -1;
				uint fth = 0;

				if (_PortLocationID.HasValue)
					stat = FT_OpenEx(new IntPtr(_PortLocationID.Value), FT_OPEN_BY_LOCATION, ref fth);
				else
					stat = FT_OpenEx(Marshal.StringToHGlobalAnsi(_PortSerial), FT_OPEN_BY_SERIAL_NUMBER, ref fth);
				if (stat == (int)FT_STATUS.FT_OK)
				{
					_FtHandle = fth;
					return Port.OpenResult.OK;
				}
				_FtHandle = 0;
				return Port.OpenResult.Error;
			}
			catch (Exception) { _FtHandle = 0; }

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
		/// Zeroing the handle marks the port closed for IsOpen and for every I/O guard.
		/// </summary>
		protected void InternalClose()
		{
			if (_FtHandle == 0) return;

			FT_Close(_FtHandle);
			_FtHandle = 0;
		}

		/// <summary>
		/// Expects a comma-separated string whose first field is the baud rate, with 19200 passed
		/// to StringHelper as the default. Later fields "n"/"e", "7"/"8" and "1"/"2" set parity,
		/// data bits and stop bits, starting from none, 8 and one stop bit. For example,
		/// "9600,e,8,1" gives 9600 baud, even parity, 8 data bits and 1 stop bit. Flow control is
		/// always set to none, and nothing happens before Open.
		/// </summary>
		public override void SetConfig(string config)
		{
			if (_FtHandle == 0) return;

			string[] cfg = config.Split(new char[] { ',' });
			int baud = (int)StringHelper.TryParseIntDef(cfg[0], 19200);
			byte pty = 0, stp = 0, bit = 8;
			foreach (string s in cfg)
			{
				if (s == "n") pty = FT_PARITY_NONE;
				if (s == "e") pty = FT_PARITY_EVEN;
				if (s == "7") bit = FT_BITS_7;
				if (s == "8") bit = FT_BITS_8;
				if (s == "1") stp = FT_STOP_BITS_1;
				if (s == "2") stp = FT_STOP_BITS_2;
			}

			FT_SetBaudRate(_FtHandle, baud);
			FT_SetDataCharacteristics(_FtHandle, bit, stp, pty);

			FT_SetFlowControl(_FtHandle, FT_FLOW_NONE, 0, 0);
		}

		/// <summary>
		/// Purges the receive queue first, so a following Read sees only the response to this
		/// write. A failing write status throws IOException instead of returning a count.
		/// </summary>
		public override int Write(byte[] data)
		{
			if (_FtHandle == 0) return -1;

			FT_Purge(_FtHandle, FT_PURGE_RX);

			int written = 0;
			int stat = FT_Write(_FtHandle, data, data.Length, ref written);
			CheckThrowFTStatus(stat);
			return written;
		}

		/// <summary>
		/// Sets the driver's read timeout to the caller's timeout and its write timeout to 500 ms,
		/// then reads into data. Data must have room for length bytes, since the native call writes
		/// that many into it. It returns the count the driver reports.
		/// </summary>
		public override int Read(int length, ref byte[] data, int timeout)
		{
			if (_FtHandle == 0) return -1;

			FT_SetTimeouts(_FtHandle, (uint)timeout, 500);
			int read = 0;

			int stat = FT_Read(_FtHandle, data, length, ref read);
			CheckThrowFTStatus(stat);
			return read;
		}

		/// <summary>
		/// Polls the queue count each millisecond until a byte is waiting or the timeout passes,
		/// then reads exactly the number queued at that moment; bytes that arrive later stay for
		/// the next call.
		/// </summary>
		public override byte[] ReadAvailable(int timeout)
		{
			if (_FtHandle == 0) return new byte[] { };

			int bgn = Environment.TickCount;
			int avail = 0;
			do
			{
				FT_GetQueueStatus(_FtHandle, ref avail);
				if (avail < 1) Thread.Sleep(1);
			} while ((avail < 1) && !Ticks.TimedOut(bgn, timeout));

			if (avail >= 1)
			{
				byte[] data = new byte[avail];
				int stat = FT_Read(_FtHandle, data, avail, ref avail);
				CheckThrowFTStatus(stat);
				return data;
			}
			return new byte[] { };
		}

		/// <summary>
		/// Uses a non-zero location ID first and falls back to "SN_" plus the serial. A device with
		/// neither is left out, so this list can be shorter than GetDeviceInfoList.
		/// </summary>
		public static List<string> GetPortNames()
		{
			List<string> pn = new List<string>();

			List<FT_DEVICE_INFO> info = GetDeviceInfoList();
			foreach (FT_DEVICE_INFO nfo in info)
			{
				if (nfo.LocId != 0) pn.Add(nfo.LocId.ToString());
				else if (!string.IsNullOrEmpty(nfo.SerialNumber)) pn.Add(string.Format("SN_{0}", nfo.SerialNumber));
			}

			return pn;
		}

		/// <summary>
		/// One entry from FT_GetDeviceInfoDetail, with its strings already decoded.
		/// </summary>
		public class FT_DEVICE_INFO
		{
			public uint Flags { get; set; }
			public FT_DEVICE Type { get; set; }
			public uint ID { get; set; }
			public uint LocId { get; set; }
			public string SerialNumber { get; set; }
			public string Description { get; set; }
			public uint FtHandle { get; set; }
		}

		/// <summary>
		/// Asks the driver to build its device list, then fetches each entry into 16- and 64-byte
		/// buffers and cuts each string at the first zero byte, or keeps the whole buffer when
		/// there is none. Entries whose detail call fails are skipped. Any exception, such as an
		/// absent native library, returns the entries gathered so far.
		/// </summary>
		public static List<FT_DEVICE_INFO> GetDeviceInfoList()
		{
			List<FT_DEVICE_INFO> info = new List<FT_DEVICE_INFO>();
			try
			{
				int count = -1;
				int status = FT_CreateDeviceInfoList(ref count);
				if ((status == 0) && (count > 0))
				{
					for (int i = 0; i < count; i++)
					{
						uint flgs = 0;
						uint type = 0;
						uint id = 0;
						uint loc = 0;
						uint hnd = 0;
						byte[] ser = new byte[16];
						byte[] des = new byte[64];
						status = FT_GetDeviceInfoDetail(i, ref flgs, ref type, ref id, ref loc, ser, des, ref hnd);
						if (status == 0)
						{
							int serIdx = Array.IndexOf(ser, (byte)0);
							int desIdx = Array.IndexOf(des, (byte)0);
							if (serIdx == -1) serIdx = ser.Length;
							if (desIdx == -1) desIdx = des.Length;

							FT_DEVICE_INFO nfo = new FT_DEVICE_INFO()
							{
								Flags = flgs,
								Type = (FT_DEVICE)type,
								ID = id,
								LocId = loc,
								SerialNumber = Encoding.UTF8.GetString(ser, 0, serIdx),
								Description = Encoding.UTF8.GetString(des, 0, desIdx),
								FtHandle = hnd
							};
							info.Add(nfo);
						}
					}
				}
			}
			catch (Exception)
			{
				// ignore 
			}

			return info;
		}

		/// <summary>
		/// Returns an address only when exactly one device description starts with the prefix: its
		/// location ID, else "SN_" plus its serial, else "0". No match or several matches give
		/// null. The constructor later reads "0" as location zero.
		/// </summary>
		public static string GetExactlyOneAmb8665Dongle()
		{
			List<FT_DEVICE_INFO> l = GetDeviceInfoList();
			List<FT_DEVICE_INFO> m = l.Where(ud => ud.Description.StartsWith("AMB8665-RO1")).ToList();
			if (m.Count() == 1)
			{
				var n = m[0];
				if (n.LocId != 0) return n.LocId.ToString();
				if (!string.IsNullOrEmpty(n.SerialNumber)) return string.Format("SN_{0}", n.SerialNumber);
				return "0";
			}
			return null;
		}

		/// <summary>
		/// Same selection as the method above, differing only in the description prefix.
		/// </summary>
		public static string GetExactlyOneAmb9665Dongle()
		{
			List<FT_DEVICE_INFO> l = GetDeviceInfoList();
			List<FT_DEVICE_INFO> m = l.Where(ud => ud.Description.StartsWith("AMB9665-RO1")).ToList();
			if (m.Count() == 1)
			{
				var n = m[0];
				if (n.LocId != 0) return n.LocId.ToString();
				if (!string.IsNullOrEmpty(n.SerialNumber)) return string.Format("SN_{0}", n.SerialNumber);
				return "0";
			}
			return null;
		}


		/// <summary>
		/// Casts through uint into the enum; the exception message is the status name, or the plain
		/// number for a code the enum does not list.
		/// </summary>
		private static void CheckThrowFTStatus(int status)
		{
			FT_STATUS stat = (FT_STATUS)((uint)status);
			if (stat != FT_STATUS.FT_OK)
				throw new IOException(stat.ToString());
		}
	}
}

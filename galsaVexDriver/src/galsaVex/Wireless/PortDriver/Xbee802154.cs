/*
 * Frames and parses XBee API packets over a serial port. A packet is the 0x7E delimiter, a
 * two-byte length, that many data bytes whose first is the API id, and a checksum. Outgoing types
 * build Data from their fields in GetBytes, each subclass filling the level below before the base
 * adds framing. Receive reads a frame in three steps. ParsePackage then picks a class by API id,
 * and that class's constructor runs the overridden TakeBytes chain from the generic frame down to
 * the specific fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using galsaVex.PortDriver;

namespace galsaVex.Wireless.PortDriver
{
    public class Xbee802154
    {
        public const byte API_DELMITIER = 0x7E;
        /// <summary>
        /// Sends one Tx16 packet with a fixed text payload, then attempts two receives whose
        /// results are not kept before closing the port.
        /// </summary>
        public static void Test(Type portType)
        {
            var hnd = galsaVex.PortDriver.Port.Open(portType, "COM10", 100);
            galsaVex.PortDriver.Port.Config(hnd, "9600,n,8,1");

            var DataTx = new XbeeTxApi_Tx16() { DestinationAddress16 = 0, FrameId = 1, Options = 0, TxData = System.Text.Encoding.UTF8.GetBytes("Hallo") };

            var TxData = DataTx.GetBytes();
            galsaVex.PortDriver.Port.Write(hnd, TxData);

            Receive(hnd, 1500);

            Receive(hnd, 1500);

            galsaVex.PortDriver.Port.Close(hnd);
        }

        /// <summary>
        /// Reads the delimiter byte, then the two length bytes, then length plus one bytes for data
        /// and checksum; a short read or wrong delimiter returns null. A length field of 5 reads 6
        /// payload bytes. The first two reads use headertimeout, the payload read
        /// HEADER_TO_DATA_TIMEOUT.
        /// </summary>
        private static XbeeRxApi Receive(int hnd, int headertimeout, int HEADER_TO_DATA_TIMEOUT = 100)
        {
            var DataHeader = new byte[1];
            if (galsaVex.PortDriver.Port.Read(hnd, ref DataHeader, headertimeout) == 1)
            {
                if (DataHeader[0] == API_DELMITIER)
                {
                    var DataLength = new byte[2];
                    if (galsaVex.PortDriver.Port.Read(hnd, ref DataLength, headertimeout) == DataLength.Length)
                    {
                        var HeaderWithLength = new byte[3];
                        HeaderWithLength[0] = DataHeader[0];
                        HeaderWithLength[1] = DataLength[0];
                        HeaderWithLength[2] = DataLength[1];
                        var PayloadLength = HeaderWithLength.GetModbusUInt16(1) + 1;
                        var DataPayload = new byte[PayloadLength];

                        if (galsaVex.PortDriver.Port.Read(hnd, ref DataPayload, HEADER_TO_DATA_TIMEOUT) == PayloadLength)
                        {
                            return ParsePackage(HeaderWithLength, DataPayload);
                        }
                    }
                }
            }
            return null;
        }

        private static XbeeRxApi_Cmd ParsePackage(byte[] header, byte[] data)
        {
            if (header == null || header.Length != 3 || data == null)
                return null;
            // Rebuilds the full frame so the parsed classes can read the delimiter and length
            // themselves.
            var Daten = new byte[3 + data.Length];
            Array.Copy(header, 0, Daten, 0, header.Length);
            Array.Copy(data, 0, Daten, 3, data.Length);

            // data[0] is the API id; ids without a dedicated class fall through to the generic
            // XbeeRxApi_Cmd.
            var Id = (XbeeApiId)data[0];
            switch (Id)
            {
                case XbeeApiId.Tx16:
                    break;
                case XbeeApiId.AtCmd:
                    break;
                case XbeeApiId.AtCmdQueueParam:
                    break;
                case XbeeApiId.RtAtCmd:
                    break;
                case XbeeApiId.TxStatus:
                    return new XbeeRxApi_TxStatus(Daten);
                case XbeeApiId.Rx16:
                    return new XbeeRxApi_Rx16(Daten);
                default:
                    break;
            }
            return new XbeeRxApi_Cmd(Daten);
        }

    }


    public class XbeeRxApi
    {
        public byte[] Data { get; set; }
        public byte Checksum { get; set; }
        public bool ChecksumValid { get; set; }

        public XbeeRxApi(byte[] data)
        {
            TakeBytes(data);
        }

        public virtual void TakeBytes(byte[] data)
        {
            using (var s = new MemoryStream(data))
            {
                // The delimiter is read only to advance the stream; the checksum covers just the
                // data bytes, not the delimiter or the length.
                var delimiter = s.ReadBYTE();
                var len = s.ReadByteArray(2).GetModbusUInt16(0);
                Data = s.ReadByteArray(len);
                Checksum = s.ReadBYTE();
                ChecksumValid = (Checksum == CalcChecksum(Data, 0, Data.Length));
            }
        }

        /// <summary>
        /// Sums the bytes, keeps the low 8 bits and subtracts from 255. For data 0xFF, 0x02 the sum
        /// is 0x101, which keeps 0x01 and gives 0xFE.
        /// </summary>
        public static byte CalcChecksum(byte[] data, int offset, int length)
        {
            int checksum = 0;
            for (int i = 0; i < length; i++)
            {
                checksum += data[i + offset];
            }
            checksum = (checksum & 0xFF);
            checksum = 255 - checksum;
            return (byte)checksum;
        }
    }


    public class XbeeRxApi_Cmd : XbeeRxApi
    {
        public XbeeApiId Command { get; set; } // echo command
        public byte[] ApiData { get; set; }
        public XbeeRxApi_Cmd(byte[] data) : base(data)
        {
        }

        public override void TakeBytes(byte[] data)
        {
            base.TakeBytes(data);
            // The first data byte is the API id; the rest becomes ApiData.
            Command = (XbeeApiId)Data[0];
            ApiData = new byte[Data.Length - 1];
            Array.Copy(Data, 1, ApiData, 0, ApiData.Length);
        }
    }

    public class XbeeRxApi_TxStatus : XbeeRxApi_Cmd
    {
        public byte FrameId { get; set; }
        public XbeeTxStatus Status { get; set; }

        public XbeeRxApi_TxStatus(byte[] data) : base(data)
        { }

        public override void TakeBytes(byte[] data)
        {
            base.TakeBytes(data);
            // ApiData holds the frame id first, then the status byte.
            FrameId = ApiData[0];
            Status = (XbeeTxStatus)ApiData[1];
        }
    }

    public class XbeeRxApi_Rx16 : XbeeRxApi_Cmd
    {
        public ushort SourceAddress16 { get; set; }
        public sbyte Rssi { get; set; }
        public byte Options { get; set; }
        public byte[] RxData { get; set; }

        public XbeeRxApi_Rx16(byte[] data) : base(data)
        { }

        public override void TakeBytes(byte[] data)
        {
            base.TakeBytes(data);
            // ApiData layout: two address bytes, an RSSI byte, an options byte, then the received
            // data.
            SourceAddress16 = ApiData.GetModbusUInt16(0);
            // The byte is negated, so 40 becomes -40.
            Rssi = (sbyte)(-ApiData[2]);
            Options = ApiData[3];
            RxData = new byte[ApiData.Length - 4];
            Array.Copy(ApiData, 4, RxData, 0, RxData.Length);
        }
    }

    public class XbeeTxApi
    {
        public byte[] Data { get; set; }

        public virtual byte[] GetBytes()
        {
            using (var s = new MemoryStream())
            {
                // Frame: delimiter, data length encoded with GetModbusBytes, the data, then the
                // checksum over the data alone.
                s.Write(Xbee802154.API_DELMITIER);
                s.Write(((ushort)Data.Length).GetModbusBytes());
                s.Write(Data);
                s.Write(XbeeRxApi.CalcChecksum(Data, 0, Data.Length));
                return s.ToArray();
            }
        }
    }

    public class XbeeTxApi_Cmd : XbeeTxApi
    {
        public XbeeApiId Command { get; set; } // echo command
        public byte[] ApiData { get; set; }

        public override byte[] GetBytes()
        {
            // Prepends the API id to ApiData before the base class adds framing.
            Data = new byte[1 + ApiData.Length];
            Data[0] = (byte)Command;
            Array.Copy(ApiData, 0, Data, 1, ApiData.Length);
            return base.GetBytes();
        }
    }

    public class XbeeTxApi_Tx16 : XbeeTxApi_Cmd
    {
        public byte FrameId { get; set; }
        public ushort DestinationAddress16 { get; set; }
        public byte Options { get; set; }
        public byte[] TxData { get; set; }

        public override byte[] GetBytes()
        {
            // Command is forced to Tx16 on every call, whatever was set before.
            Command = XbeeApiId.Tx16;
            // One frame id byte, two destination address bytes, one options byte, then the user
            // data, so a "Hallo" payload gives a 9-byte ApiData.
            ApiData = new byte[1 + 2 + 1 + TxData.Length];
            ApiData[0] = FrameId;
            Array.Copy(DestinationAddress16.GetModbusBytes(), 0, ApiData, 1, 2);
            ApiData[3] = Options;
            Array.Copy(TxData, 0, ApiData, 4, TxData.Length);
            return base.GetBytes();
        }
    }
}

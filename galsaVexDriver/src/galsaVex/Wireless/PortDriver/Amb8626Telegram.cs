/*
 * Builds and parses serial telegrams for the radio module. An incoming frame arrives as a header
 * and a payload ending in an XOR checksum. The checksum is verified over header plus data, and the
 * data is then split into source network id, source address, user data and RSSI. Outgoing
 * telegrams are assembled byte by byte with the checksum appended.
 */
using System;
using System.IO;
using System.Linq;
using galsaVex.PortDriver;

namespace galsaVex.Wireless.PortDriver
{
    public class Amb8626RxBase
    {
        /// <summary>
        /// header[1] is the echoed command and header[2] the declared data length; the payload is
        /// the data followed by one checksum byte. Data is cut to what actually arrived, so a
        /// DataLength of 5 with a 4-byte payload yields 3 data bytes and an invalid checksum.
        /// </summary>
        public Amb8626RxBase(Byte[] header, Byte[] payload)
        {
            Command = header[1];
            DataLength = header[2];
            var available = Math.Max(payload.Length - 1, 0);
            Data = new byte[Math.Min((int)DataLength, available)];
            Array.Copy(payload, 0, Data, 0, Data.Length);
            if (payload.Length == 0)
            {
                ChecksumValid = false;
                return;
            }
            Checksum = payload[payload.Length - 1];
            // The XOR covers every header byte plus the payload without its final checksum byte.
            var xorData = new byte[header.Length + payload.Length - 1];
            Array.Copy(header, 0, xorData, 0, header.Length);
            Array.Copy(payload, 0, xorData, header.Length, payload.Length - 1);
            ChecksumValid = (Data.Length == DataLength) && (Checksum == StreamExtensions.XorChecksum(xorData));
        }

        public byte Command { get; set; } //echo command
        public byte DataLength { get; set; } //length of the data array
        public byte[] Data { get; set; } //payload data
        public byte Checksum { get; set; } //xor checksum
        public bool ChecksumValid { get; set; } //checksum was valid
    }

    public class Amb8626RxTelegram : Amb8626RxBase
    {
        public Amb8626RxTelegram(Byte[] header, Byte[] payload)
            : base(header, payload)
        {
            // Fewer than 3 bytes cannot hold network id, address and RSSI, so the telegram is
            // emptied and marked invalid.
            if (Data.Length < 3)
            {
                Data = new Byte[0];
                ChecksumValid = false;
                return;
            }
            SourceNetId = Data[0];
            SourceAddress = Data[1];
            // The last byte is the RSSI in two's complement, so 200 becomes -56.
            Rssi = Convert.ToSByte(Data[Data.Length - 1] > 127 ? (Data[Data.Length - 1] - 256) : Data[Data.Length - 1]);
            // User data sits between the two address bytes and the RSSI byte; 6 data bytes give 3
            // user bytes taken from indices 2 to 4.
            var tempPayload = new Byte[Data.Length - 3];
            Array.Copy(Data, 2, tempPayload, 0, tempPayload.Length);
            Data = tempPayload;
        }
        public Byte SourceNetId { get; set; } //source address network ID
        public Byte SourceAddress { get; set; } //source devices address
        public SByte Rssi { get; set; } //received signal strength indicator
    }

    public class Amb8626TxTelegram
    {
        public Byte TargetAddress { get; set; } // target address
        public Byte TargetNetId { get; set; } // target network id
        public Byte TargetChannel { get; set; } // target channel
        public Byte[] Data { get; set; } // payload data

        /// <summary>get the telegram bytes for sending to the COM port</summary>
        public Byte[] GetBytes()
        {
            using (var s = new MemoryStream())
            {
                s.WriteByte(0x02); //action
                s.WriteByte(0x01); //command
                // Length counts channel, network id and address plus the payload, so Data can be
                // at most 252 bytes for the value to fit in one byte.
                s.WriteByte((byte)(Data.Length + 3)); //length
                s.WriteByte(TargetChannel); //target channel
                s.WriteByte(TargetNetId); //target network id
                s.WriteByte(TargetAddress); //target address
                s.Write(Data, 0, Data.Length); //payload data
                s.AppendXorChecksum(); //xor checksum
                return s.ToArray();
            }
        }
    }
}

/*
 * Holds the radio module's configuration as named fields and maps them to and from a flat byte
 * block at fixed offsets. TakeReadData fills the properties from a block read from the module.
 * CreateWriteData builds the 96-byte block to write back, using the same offsets. Subclasses
 * supply ApplyDefaultConfig to set default values. Multi-byte fields go through BitConverter, so
 * they follow the machine's byte order.
 */
using System;
using galsaVex.PortDriver;

namespace galsaVex.Wireless.PortDriver
{
    public abstract class AmberConfig
    {
        public byte UartPkgMode { get; set; }
        public byte UartPkgSize { get; set; }
        public byte UartRtsLimit { get; set; }
        public byte UartExtChar { get; set; }
        public ushort UartTimeout { get; set; }
        public ushort UartDiDelay { get; set; }
        public byte MacNumRetrys { get; set; }
        public byte MacAddrMode { get; set; }
        public byte MacDefaultDestNetId { get; set; }
        public byte MacDefaultDestAddrLsb { get; set; }
        public byte MacDefaultDestAddrMsb { get; set; }
        public byte MacDefaultSrcNetId { get; set; }
        public byte MacDefaultSrcAddrLsb { get; set; }
        public byte MacDefaultSrcAddrMsb { get; set; }
        public ushort MacAckTimeout { get; set; }
        public sbyte PhyPaPower { get; set; }
        public byte PhyDefaultChannel { get; set; }
        public byte OpMode { get; set; }
        public ushort CfgFlags { get; set; }
        public byte MiscEnMaxPwr { get; set; }
        public uint UartBaud { get; set; }
        public byte UartDataBits { get; set; }
        public byte UartParity { get; set; }
        public byte UartStoppBits { get; set; }
        public byte RfCfgIdx { get; set; }
        public byte RfCcaDisable { get; set; }
        public ushort RfCcaCheckTime { get; set; }

        /// <summary>
        /// Bit 0x0080 of CfgFlags. Setting ORs the bit in; clearing ANDs with ~0x0080 (0xFF7F) so
        /// other flags stay, e.g. 0x0081 becomes 0x0001.
        /// </summary>
        public bool CfgFlag_Sniffer { get { return ((CfgFlags & 0x0080) > 0); } set { if (value)CfgFlags |= 0x0080; else CfgFlags &= unchecked((ushort)(~0x0080)); } }

        /// <summary>
        /// data must hold at least 96 bytes, since the last field read spans offsets 94 and 95;
        /// bytes at offsets not listed are ignored.
        /// </summary>
        public void TakeReadData(byte[] data)
        {
            UartPkgMode = data[5];
            UartPkgSize = data[7];
            UartRtsLimit = data[8];
            UartExtChar = data[9];
            UartTimeout = BitConverter.ToUInt16(data, 12);
            UartDiDelay = BitConverter.ToUInt16(data, 14);
            MacNumRetrys = data[20];
            MacAddrMode = data[21];
            MacDefaultDestNetId = data[24];
            MacDefaultDestAddrLsb = data[25];
            MacDefaultDestAddrMsb = data[26];
            MacDefaultSrcNetId = data[28];
            MacDefaultSrcAddrLsb = data[29];
            MacDefaultSrcAddrMsb = data[30];
            MacAckTimeout = BitConverter.ToUInt16(data, 32);
            // Reinterprets the byte as signed, so 0xFB gives -5.
            PhyPaPower = (sbyte)(data[41]);
            PhyDefaultChannel = data[42];
            OpMode = data[60];
            CfgFlags = BitConverter.ToUInt16(data, 72);
            MiscEnMaxPwr = data[74];
            UartBaud = BitConverter.ToUInt32(data, 80);
            UartDataBits = data[84];
            UartParity = data[85];
            UartStoppBits = data[86];
            RfCfgIdx = data[92];
            RfCcaDisable = data[93];
            RfCcaCheckTime = BitConverter.ToUInt16(data, 94);
        }

        public byte[] CreateWriteData()
        {
            // Every offset without a property stays 0 in the written block, whatever the module
            // reported there.
            var ret = new byte[96];
            ret[5] = UartPkgMode;
            ret[7] = UartPkgSize;
            ret[8] = UartRtsLimit;
            ret[9] = UartExtChar;
            var tempArray = BitConverter.GetBytes(UartTimeout);
            Array.Copy(tempArray, 0, ret, 12, tempArray.Length);
            tempArray = BitConverter.GetBytes(UartDiDelay);
            Array.Copy(tempArray, 0, ret, 14, tempArray.Length);
            ret[20] = MacNumRetrys;
            ret[21] = MacAddrMode;
            ret[24] = MacDefaultDestNetId;
            ret[25] = MacDefaultDestAddrLsb;
            ret[26] = MacDefaultDestAddrMsb;
            ret[28] = MacDefaultSrcNetId;
            ret[29] = MacDefaultSrcAddrLsb;
            ret[30] = MacDefaultSrcAddrMsb;
            tempArray = BitConverter.GetBytes(MacAckTimeout);
            Array.Copy(tempArray, 0, ret, 32, tempArray.Length);
            // The signed power is written back as its raw byte, so -5 becomes 0xFB, matching
            // TakeReadData.
            ret[41] = (byte)PhyPaPower;
            ret[42] = PhyDefaultChannel;
            ret[60] = OpMode;
            tempArray = BitConverter.GetBytes(CfgFlags);
            Array.Copy(tempArray, 0, ret, 72, tempArray.Length);
            ret[74] = MiscEnMaxPwr;
            tempArray = BitConverter.GetBytes(UartBaud);
            Array.Copy(tempArray, 0, ret, 80, tempArray.Length);
            ret[84] = UartDataBits;
            ret[85] = UartParity;
            ret[86] = UartStoppBits;
            ret[92] = RfCfgIdx;
            ret[93] = RfCcaDisable;
            tempArray = BitConverter.GetBytes(RfCcaCheckTime);
            Array.Copy(tempArray, 0, ret, 94, tempArray.Length);
            return ret;
        }

        /// <summary>
        /// Each concrete configuration sets its own default values here.
        /// </summary>
        public abstract void ApplyDefaultConfig();
    }
}

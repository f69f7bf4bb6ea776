/*
 * Handles the humidity sensor's temperature compensation as two EEPROM regions. The info block
 * holds a version, two count bytes, 15 humidity points and 35 temperature points. The table holds
 * 35 rows of 15 signed 16-bit values. Read fetches the info block in one request and the 1050-byte
 * table in 64-byte pages, and Write sends both back in 64-byte pieces. Points and table entries
 * are stored as hundredths, so each transfer divides or multiplies by 100. The table stays as raw
 * bytes in Data, where TempComp00 to TempComp34 each decode or encode one row; the derived class
 * shifts both regions by the same amount.
 */
using System;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{

    [ClassNiceName("Humidity sensor temperature compensation")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMDataTempCompHumi_HC2A : IObjectCustomReader, IObjectCustomWriter
    {
        /// <summary>
        /// The table has 35 rows, one per temperature point; this is also the length of
        /// ValueTempCompTemp.
        /// </summary>
        private const int TempereraturePointCount = 35;
        /// <summary>
        /// Each row has 15 entries, so it occupies 30 bytes.
        /// </summary>
        private const int HumidityPointCount = 15;
        private const int EepromPageSize = 64;
        /// <summary>
        /// Stored shorts are hundredths: 2345 on the device reads as 23.45.
        /// </summary>
        private const float ConversionFactor = 100.0f;

        /// <summary>
        /// The 103-byte info block fits in the 128 bytes before EepromAddressTkData.
        /// </summary>
        protected virtual int EepromAddressInfos => 2176;
        protected virtual int EepromAddressTkData => 2304;

        /// <summary>
        /// Raw table of 35 * 15 * 2 = 1050 bytes, with row r starting at byte r * 30.
        /// </summary>
        private Byte[] Data { get; set; }

        public byte VersionTempComp { get; set; }

        /// <summary>
        /// These count bytes are read and written back but size no loop here; the arrays always
        /// follow the constants.
        /// </summary>
        public byte CountsTempCompHumi { get; set; }
        public byte CountsTempCompTemp { get; set; }

        public float[] ValueTempCompHumi { get; set; }
        public float[] ValueTempCompTemp { get; set; }

        /// <summary>
        /// Each TempComp property is one table row, for example row 1 at byte 30 and row 34 at byte
        /// 1020. The getter returns a decoded copy, so editing its elements changes nothing until
        /// the array is assigned back.
        /// </summary>
        public float[] TempComp00
        {
            get { return GetTKArray(0); }
            set { SetTKArray(0, value); }
        }

        public float[] TempComp01
        {
            get { return GetTKArray(HumidityPointCount * 2 * 1); }
            set { SetTKArray(HumidityPointCount * 2 * 1, value); }
        }

        public float[] TempComp02
        {
            get { return GetTKArray(HumidityPointCount * 2 * 2); }
            set { SetTKArray(HumidityPointCount * 2 * 2, value); }
        }

        public float[] TempComp03
        {
            get { return GetTKArray(HumidityPointCount * 2 * 3); }
            set { SetTKArray(HumidityPointCount * 2 * 3, value); }
        }

        public float[] TempComp04
        {
            get { return GetTKArray(HumidityPointCount * 2 * 4); }
            set { SetTKArray(HumidityPointCount * 2 * 4, value); }
        }

        public float[] TempComp05
        {
            get { return GetTKArray(HumidityPointCount * 2 * 5); }
            set { SetTKArray(HumidityPointCount * 2 * 5, value); }
        }

        public float[] TempComp06
        {
            get { return GetTKArray(HumidityPointCount * 2 * 6); }
            set { SetTKArray(HumidityPointCount * 2 * 6, value); }
        }

        public float[] TempComp07
        {
            get { return GetTKArray(HumidityPointCount * 2 * 7); }
            set { SetTKArray(HumidityPointCount * 2 * 7, value); }
        }

        public float[] TempComp08
        {
            get { return GetTKArray(HumidityPointCount * 2 * 8); }
            set { SetTKArray(HumidityPointCount * 2 * 8, value); }
        }

        public float[] TempComp09
        {
            get { return GetTKArray(HumidityPointCount * 2 * 9); }
            set { SetTKArray(HumidityPointCount * 2 * 9, value); }
        }

        public float[] TempComp10
        {
            get { return GetTKArray(HumidityPointCount * 2 * 10); }
            set { SetTKArray(HumidityPointCount * 2 * 10, value); }
        }

        public float[] TempComp11
        {
            get { return GetTKArray(HumidityPointCount * 2 * 11); }
            set { SetTKArray(HumidityPointCount * 2 * 11, value); }
        }

        public float[] TempComp12
        {
            get { return GetTKArray(HumidityPointCount * 2 * 12); }
            set { SetTKArray(HumidityPointCount * 2 * 12, value); }
        }

        public float[] TempComp13
        {
            get { return GetTKArray(HumidityPointCount * 2 * 13); }
            set { SetTKArray(HumidityPointCount * 2 * 13, value); }
        }

        public float[] TempComp14
        {
            get { return GetTKArray(HumidityPointCount * 2 * 14); }
            set { SetTKArray(HumidityPointCount * 2 * 14, value); }
        }

        public float[] TempComp15
        {
            get { return GetTKArray(HumidityPointCount * 2 * 15); }
            set { SetTKArray(HumidityPointCount * 2 * 15, value); }
        }

        public float[] TempComp16
        {
            get { return GetTKArray(HumidityPointCount * 2 * 16); }
            set { SetTKArray(HumidityPointCount * 2 * 16, value); }
        }

        public float[] TempComp17
        {
            get { return GetTKArray(HumidityPointCount * 2 * 17); }
            set { SetTKArray(HumidityPointCount * 2 * 17, value); }
        }

        public float[] TempComp18
        {
            get { return GetTKArray(HumidityPointCount * 2 * 18); }
            set { SetTKArray(HumidityPointCount * 2 * 18, value); }
        }

        public float[] TempComp19
        {
            get { return GetTKArray(HumidityPointCount * 2 * 19); }
            set { SetTKArray(HumidityPointCount * 2 * 19, value); }
        }

        public float[] TempComp20
        {
            get { return GetTKArray(HumidityPointCount * 2 * 20); }
            set { SetTKArray(HumidityPointCount * 2 * 20, value); }
        }

        public float[] TempComp21
        {
            get { return GetTKArray(HumidityPointCount * 2 * 21); }
            set { SetTKArray(HumidityPointCount * 2 * 21, value); }
        }

        public float[] TempComp22
        {
            get { return GetTKArray(HumidityPointCount * 2 * 22); }
            set { SetTKArray(HumidityPointCount * 2 * 22, value); }
        }

        public float[] TempComp23
        {
            get { return GetTKArray(HumidityPointCount * 2 * 23); }
            set { SetTKArray(HumidityPointCount * 2 * 23, value); }
        }

        public float[] TempComp24
        {
            get { return GetTKArray(HumidityPointCount * 2 * 24); }
            set { SetTKArray(HumidityPointCount * 2 * 24, value); }
        }

        public float[] TempComp25
        {
            get { return GetTKArray(HumidityPointCount * 2 * 25); }
            set { SetTKArray(HumidityPointCount * 2 * 25, value); }
        }

        public float[] TempComp26
        {
            get { return GetTKArray(HumidityPointCount * 2 * 26); }
            set { SetTKArray(HumidityPointCount * 2 * 26, value); }
        }

        public float[] TempComp27
        {
            get { return GetTKArray(HumidityPointCount * 2 * 27); }
            set { SetTKArray(HumidityPointCount * 2 * 27, value); }
        }

        public float[] TempComp28
        {
            get { return GetTKArray(HumidityPointCount * 2 * 28); }
            set { SetTKArray(HumidityPointCount * 2 * 28, value); }
        }

        public float[] TempComp29
        {
            get { return GetTKArray(HumidityPointCount * 2 * 29); }
            set { SetTKArray(HumidityPointCount * 2 * 29, value); }
        }

        public float[] TempComp30
        {
            get { return GetTKArray(HumidityPointCount * 2 * 30); }
            set { SetTKArray(HumidityPointCount * 2 * 30, value); }
        }

        public float[] TempComp31
        {
            get { return GetTKArray(HumidityPointCount * 2 * 31); }
            set { SetTKArray(HumidityPointCount * 2 * 31, value); }
        }

        public float[] TempComp32
        {
            get { return GetTKArray(HumidityPointCount * 2 * 32); }
            set { SetTKArray(HumidityPointCount * 2 * 32, value); }
        }

        public float[] TempComp33
        {
            get { return GetTKArray(HumidityPointCount * 2 * 33); }
            set { SetTKArray(HumidityPointCount * 2 * 33, value); }
        }

        public float[] TempComp34
        {
            get { return GetTKArray(HumidityPointCount * 2 * 34); }
            set { SetTKArray(HumidityPointCount * 2 * 34, value); }
        }

        public EEPROMDataTempCompHumi_HC2A()
        {
            Data = new Byte[TempereraturePointCount * HumidityPointCount * 2];

            ValueTempCompHumi = new float[HumidityPointCount];
            ValueTempCompTemp = new float[TempereraturePointCount];
        }

        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            var ret = Status.NO_ERROR;

            var readCmd = new EEPROMData_Probe();
            readCmd.Address = Convert.ToUInt16(EepromAddressInfos);
            // 3 header bytes + 15 * 2 + 35 * 2 = 103 bytes, small enough for a single request.
            readCmd.Length = 3 + HumidityPointCount * 2 + TempereraturePointCount * 2;
            using (var data = new System.IO.MemoryStream())
            {
                ret = await functions.Read(readCmd);
                data.Write(readCmd.Data, 0, readCmd.Data.Length);

                if (ret == Status.NO_ERROR)
                {
                    data.Position = 0;

                    // Device order is version, humidity count, temperature count, then 15 humidity
                    // points and 35 temperature points as shorts in hundredths.
                    VersionTempComp = data.ReadBYTE();
                    CountsTempCompHumi = data.ReadBYTE();
                    CountsTempCompTemp = data.ReadBYTE();
                    for (var i = 0; i < HumidityPointCount; i++)
                    {
                        ValueTempCompHumi[i] = data.ReadShort() / ConversionFactor;
                    }

                    for (var i = 0; i < TempereraturePointCount; i++)
                    {
                        ValueTempCompTemp[i] = data.ReadShort() / ConversionFactor;
                    }
                }
            }

            // The table is read whether or not the info read succeeded: 1050 bytes give ceil(1050
            // / 64) = 17 reads, sixteen of 64 bytes and a last one of 26.
            var readLength = TempereraturePointCount * HumidityPointCount * 2;
            var readCnt = Convert.ToInt32(Math.Ceiling(readLength / Convert.ToDouble(EepromPageSize)));
            readCmd = new EEPROMData_Probe { Length = EepromPageSize };
            // The status of the info read is kept here, so the method returns it when the
            // table read succeeds.
            var infoRet = ret;
            using (var data = new System.IO.MemoryStream())
            {
                for (var i = 0; i < readCnt; i++)
                {
                    readCmd.Address = Convert.ToUInt16(EepromAddressTkData + (i * EepromPageSize));
                    readCmd.Length = Convert.ToByte(Math.Min(EepromPageSize, readLength - (i * EepromPageSize)));
                    ret = await functions.Read(readCmd);
                    if (ret != Status.NO_ERROR)
                        break;

                    data.Write(readCmd.Data, 0, readCmd.Data.Length);
                }


                // Data is replaced only when every page has arrived, so a failed read leaves the
                // previous table intact.
                if (ret == Status.NO_ERROR)
                {
                    data.Position = 0;

                    Data = data.ReadByteArray(TempereraturePointCount * HumidityPointCount * 2);
                }
            }
            // A table error takes priority; otherwise the info status is returned, so a failed
            // info read is still reported.
            return ret == Status.NO_ERROR ? infoRet : ret;
        }

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            var writeCmd = new EEPROMData_Probe();

            var ret = Status.NO_ERROR;

            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(VersionTempComp);
                ms.Write(CountsTempCompHumi);
                ms.Write(CountsTempCompTemp);
                // Every element of both arrays is written, so their lengths set the block size.
                // With the default 15 and 35 elements the block is 103 bytes, sent as 64 bytes at
                // the info address and 39 bytes at +64.
                foreach (var v in ValueTempCompHumi)
                {
                    // The cast truncates toward zero, so 1.239 becomes 123 and reads back as 1.23.
                    ms.Write((short)(v * ConversionFactor));
                }
                foreach (var v in ValueTempCompTemp)
                {
                    ms.Write((short)(v * ConversionFactor));
                }
                ms.Position = 0;
                var c = 0;
                var tmp = new Byte[EepromPageSize];
                while ((c = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // Position - c is the offset of the bytes just taken, since Read has already
                    // advanced past them.
                    writeCmd.Address = Convert.ToUInt16(EepromAddressInfos + (ms.Position - c));
                    writeCmd.Length = Convert.ToByte(c);
                    writeCmd.Data = new Byte[c];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, c);

                    ret = await functions.Write(writeCmd);
                    if (ret != Status.NO_ERROR)
                        break;
                }
            }

            // The table is written even if the info write failed; the info failure is still
            // returned when the table write succeeds.
            var infoRet = ret;
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(Data, 0, Data.Length);
                ms.Position = 0;
                var c = 0;
                var tmp = new Byte[EepromPageSize];
                while ((c = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // The table goes out as 17 pieces at EepromAddressTkData + 0, + 64, ... +
                    // 1024, the last one with 26 bytes.
                    writeCmd.Address = Convert.ToUInt16(EepromAddressTkData + (ms.Position - c));
                    writeCmd.Length = Convert.ToByte(c);
                    writeCmd.Data = new Byte[c];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, c);

                    ret = await functions.Write(writeCmd);
                    if (ret != Status.NO_ERROR)
                        break;
                }
            }

            return ret == Status.NO_ERROR ? infoRet : ret;
        }

        /// <summary>
        /// Copies 30 bytes from startIdx, which must stay inside Data's 1050 bytes, and turns each
        /// pair into a short divided by 100.
        /// </summary>
        private float[] GetTKArray(int startIdx)
        {
            var t = new float[HumidityPointCount];
            var d = new Byte[HumidityPointCount * 2];
            for (int i = 0; i < HumidityPointCount * 2; i++)
            {
                d[i] = Data[startIdx + i];
            }
            for (int i = 0; i < HumidityPointCount; i++)
            {
                // little endian
                var val = BitConverter.ToInt16(d, i * 2);
                t[i] = val / ConversionFactor;
            }
            return t;
        }

        /// <summary>
        /// value needs at least 15 entries. Each is scaled by 100, clamped to the short range and
        /// rounded by Convert.ToInt16, unlike the truncating cast in Write; 400.0 becomes 40000, is
        /// clamped to 32767 and reads back as 327.67.
        /// </summary>
        private void SetTKArray(int startIdx, float[] value)
        {
            var idx = startIdx;
            for (int i = 0; i < HumidityPointCount; i++)
            {
                // littleendian
                var b = BitConverter.GetBytes(Convert.ToInt16(Math.Max(Math.Min(value[i] * ConversionFactor, Int16.MaxValue), Int16.MinValue)));
                var l = 2;
                Array.Copy(b, 0, Data, idx, l);
                idx += l;
            }
        }

    }

    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    public class EEPROMDataTempCompHumi_HC2U : EEPROMDataTempCompHumi_HC2A
    {
        /// <summary>
        /// Both addresses are 832 above the base ones, keeping the 128-byte gap between the info
        /// block and the table.
        /// </summary>
        protected override int EepromAddressInfos => 3008;
        protected override int EepromAddressTkData => 3136;
    }
}

/*
 * Handles one output temperature compensation block as a single contiguous 202-byte EEPROM region.
 * The region holds a version, output range, two count bytes, 9 DAC index points and 9 temperature
 * points in hundredths, then a 9 by 9 table of shorts in thousandths. Read fetches the region in
 * 64-byte pages and decodes it only after every page has arrived; Write rebuilds the same layout
 * and sends it in 64-byte pieces. The table stays as raw bytes in _Data, and TempComp00 to
 * TempComp08 each decode or encode one 18-byte row. The abstract base fixes the layout, and each
 * derived class supplies only the start address.
 */
using System;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{

    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public abstract class EEPROMDataTempCompOutput_HC2A : IObjectCustomReader, IObjectCustomWriter
    {
        private const int OutputPointNumber = 9;
        private const int TemperaturePointNumber = 9;
        private const int EepromPageSize = 64;
        /// <summary>
        /// Index points are hundredths on the device, but table entries are thousandths: 1500 reads
        /// as 15.00 for a point and as 1.500 for a table entry.
        /// </summary>
        private const float IndexConversionFactor = 100.0f;
        private const float OutputValueConversionFactor = 1000.0f;

        public abstract int EepromAddress { get; }

        /// <summary>
        /// Raw 9 by 9 table, 162 bytes, with row n at byte n * 18; a successful Read replaces it
        /// and Write appends it after the header.
        /// </summary>
        byte[] _Data;

        public byte VersionTempComp { get; set; }
        public Enums.OutputRange RangeTempComp { get; set; }

        public byte CountsTempCompDac { get; set; }
        public byte CountsTempCompTemp { get; set; }

        public float[] ValueTempCompDac { get; set; }
        public float[] ValueTempCompTemp { get; set; }

        /// <summary>
        /// Each row getter returns a decoded copy; changes to its elements are stored only when the
        /// array is assigned back.
        /// </summary>
        public float[] TempComp00
        {
            get { return GetTKArray(18 * 0); }
            set { SetTKArray(18 * 0, value); }
        }

        public float[] TempComp01
        {
            get { return GetTKArray(18 * 1); }
            set { SetTKArray(18 * 1, value); }
        }

        public float[] TempComp02
        {
            get { return GetTKArray(18 * 2); }
            set { SetTKArray(18 * 2, value); }
        }

        public float[] TempComp03
        {
            get { return GetTKArray(18 * 3); }
            set { SetTKArray(18 * 3, value); }
        }

        public float[] TempComp04
        {
            get { return GetTKArray(18 * 4); }
            set { SetTKArray(18 * 4, value); }
        }

        public float[] TempComp05
        {
            get { return GetTKArray(18 * 5); }
            set { SetTKArray(18 * 5, value); }
        }

        public float[] TempComp06
        {
            get { return GetTKArray(18 * 6); }
            set { SetTKArray(18 * 6, value); }
        }

        public float[] TempComp07
        {
            get { return GetTKArray(18 * 7); }
            set { SetTKArray(18 * 7, value); }
        }

        public float[] TempComp08
        {
            get { return GetTKArray(18 * 8); }
            set { SetTKArray(18 * 8, value); }
        }

        public EEPROMDataTempCompOutput_HC2A()
        {
            _Data = new Byte[OutputPointNumber * TemperaturePointNumber * 2];

            ValueTempCompDac = new float[OutputPointNumber];
            ValueTempCompTemp = new float[TemperaturePointNumber];
        }

        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            var ret = Status.NO_ERROR;

            // 4 header bytes + 18 + 18 + 162 = 202 bytes, giving ceil(202 / 64) = 4 reads of 64,
            // 64, 64 and 10 bytes.
            var readLength = 4 + OutputPointNumber * 2 + TemperaturePointNumber * 2 + OutputPointNumber * TemperaturePointNumber * 2;
            var readCnt = Convert.ToInt32(Math.Ceiling(readLength / Convert.ToDouble(EepromPageSize)));
            var readCmd = new EEPROMData_Probe { Length = EepromPageSize };
            ret = Status.NO_ERROR;
            using (var data = new System.IO.MemoryStream())
            {
                for (var i = 0; i < readCnt; i++)
                {
                    readCmd.Address = Convert.ToUInt16(EepromAddress + (i * EepromPageSize));
                    readCmd.Length = Convert.ToByte(Math.Min(EepromPageSize, readLength - (i * EepromPageSize)));
                    ret = await functions.Read(readCmd);
                    if (ret != Status.NO_ERROR)
                        break;

                    data.Write(readCmd.Data, 0, readCmd.Data.Length);
                }


                if (ret == Status.NO_ERROR)
                {
                    data.Position = 0;

                    VersionTempComp = data.ReadBYTE();
                    // The range byte is cast straight to the enum, so a value the enum does not
                    // name is kept as its number.
                    RangeTempComp = (Enums.OutputRange)data.ReadBYTE();
                    CountsTempCompDac = data.ReadBYTE();
                    CountsTempCompTemp = data.ReadBYTE();
                    for (var i = 0; i < OutputPointNumber; i++)
                    {
                        ValueTempCompDac[i] = data.ReadShort() / IndexConversionFactor;
                    }

                    for (var i = 0; i < TemperaturePointNumber; i++)
                    {
                        ValueTempCompTemp[i] = data.ReadShort() / IndexConversionFactor;
                    }

                    // The remaining 162 bytes are the table, kept undecoded.
                    _Data = data.ReadByteArray(OutputPointNumber * TemperaturePointNumber * 2);
                }
            }
            return ret;
        }

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            var writeCmd = new EEPROMData_Probe();

            var ret = Status.NO_ERROR;
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(VersionTempComp);
                ms.Write((byte)RangeTempComp);
                ms.Write(CountsTempCompDac);
                ms.Write(CountsTempCompTemp);
                // Both loops index 9 entries, so each point array needs at least 9 elements; the
                // cast truncates toward zero, so 12.349 becomes 1234.
                for (var i = 0; i < OutputPointNumber; i++)
                {
                    ms.Write((short)(ValueTempCompDac[i] * IndexConversionFactor));
                }
                for (var i = 0; i < TemperaturePointNumber; i++)
                {
                    ms.Write((short)(ValueTempCompTemp[i] * IndexConversionFactor));
                }
                ms.Write(_Data, 0, _Data.Length);
                ms.Position = 0;
                int c = 0;
                var tmp = new byte[EepromPageSize];
                while ((c = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // Position - c is the offset of the piece just taken; the 202 bytes go out at
                    // +0, +64, +128 and +192, the last piece with 10 bytes.
                    writeCmd.Address = Convert.ToUInt16(EepromAddress + (ms.Position - c));
                    writeCmd.Length = Convert.ToByte(c);
                    writeCmd.Data = new byte[c];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, c);

                    ret = await functions.Write(writeCmd);
                    // A failed write stops the loop; earlier pieces stay written.
                    if (ret != Status.NO_ERROR)
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Copies 18 bytes from startIdx and turns each pair into a short divided by 1000.
        /// </summary>
        private float[] GetTKArray(int startIdx)
        {
            var t = new float[OutputPointNumber];
            var d = new Byte[OutputPointNumber * 2];
            for (int i = 0; i < OutputPointNumber * 2; i++)
            {
                d[i] = _Data[startIdx + i];
            }
            for (int i = 0; i < OutputPointNumber; i++)
            {
                // little endian
                var val = BitConverter.ToInt16(d, i * 2);
                t[i] = val / OutputValueConversionFactor;
            }
            return t;
        }

        /// <summary>
        /// value needs at least 9 entries. Each is scaled by 1000, clamped to the short range and
        /// rounded by Convert.ToInt16, so 40.0 is stored as 32767 and reads back as 32.767.
        /// </summary>
        private void SetTKArray(int startIdx, float[] value)
        {
            var idx = startIdx;
            for (int i = 0; i < OutputPointNumber; i++)
            {
                // littleendian
                var b = BitConverter.GetBytes(Convert.ToInt16(Math.Max(Math.Min(value[i] * OutputValueConversionFactor, Int16.MaxValue), Int16.MinValue)));
                var l = 2;
                Array.Copy(b, 0, _Data, idx, l);
                idx += l;
            }
        }

    }

    [ClassNiceName("Output temperature compensation 1")]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    public class EEPROMDataTempCompOutput_HC2U : EEPROMDataTempCompOutput_HC2A
    {
        public override int EepromAddress => 5120;
    }

    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    public class EEPROMDataTempCompOutput_HC2A_1 : EEPROMDataTempCompOutput_HC2A
    {
        /// <summary>
        /// Blocks 1 to 4 start 256 bytes apart (4160, 4416, 4672, 4928), each with room for the
        /// 202-byte layout.
        /// </summary>
        public override int EepromAddress => 4160;
    }

    [ClassNiceName("Output temperature compensation 2")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_2 : EEPROMDataTempCompOutput_HC2A
    {
        public override int EepromAddress => 4416;
    }
    [ClassNiceName("Output temperature compensation 3")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_3 : EEPROMDataTempCompOutput_HC2A
    {
        public override int EepromAddress => 4672;
    }
    [ClassNiceName("Output temperature compensation 4")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_4 : EEPROMDataTempCompOutput_HC2A
    {
        public override int EepromAddress => 4928;
    }


}

/*
 * Reads and writes a 342-byte temperature-compensation block that starts at EEPROM address 0x0212.
 * The block holds 341 table bytes, as 31 rows of 11 signed bytes, followed by one version byte.
 * Read collects the block in 64-byte pieces and splits it into Data and TempCompVersion; Write
 * joins them back in that order and sends 64-byte chunks with no delay between them. The row
 * properties decode and encode one 11-byte slice of Data at a time in units of 0.1, so they act on
 * whatever Data currently holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Config;
using galsaVex.Driver.EEPROM;
using galsaVex.Interfaces;
using galsaVex.PortDriver;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{
    [ClassNiceName("Temperature compensation")]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMDataTempComp_HCD_IC : IObjectCustomReader, IObjectCustomWriter
    {
        // EEPROM
        public Byte[] Data { get; set; }
        /// <summary>
        /// Stored right after the table, at 0x0212 + 341 = 0x0367.
        /// </summary>
        public Byte TempCompVersion { get; set; }

        /// <summary>
        /// Row k sits at byte 11 * k, and the getters give the same offsets as literals, e.g.
        /// TempComp000 is row 10 at byte 110. Each getter returns a new array, so edited elements
        /// must be assigned back.
        /// </summary>
        public Single[] TempCompMinus100 { get => GetTKArray(0); set => SetTKArray((11 * 0), value); }

        public Single[] TempCompMinus090 { get => GetTKArray(11); set => SetTKArray((11 * 1), value); }

        public Single[] TempCompMinus080 { get => GetTKArray(22); set => SetTKArray((11 * 2), value); }

        public Single[] TempCompMinus070 { get => GetTKArray(33); set => SetTKArray((11 * 3), value); }

        public Single[] TempCompMinus060 { get => GetTKArray(44); set => SetTKArray((11 * 4), value); }

        public Single[] TempCompMinus050 { get => GetTKArray(55); set => SetTKArray((11 * 5), value); }

        public Single[] TempCompMinus040 { get => GetTKArray(66); set => SetTKArray((11 * 6), value); }

        public Single[] TempCompMinus030 { get => GetTKArray(77); set => SetTKArray((11 * 7), value); }

        public Single[] TempCompMinus020 { get => GetTKArray(88); set => SetTKArray((11 * 8), value); }

        public Single[] TempCompMinus010 { get => GetTKArray(99); set => SetTKArray((11 * 9), value); }

        public Single[] TempComp000 { get => GetTKArray(110); set => SetTKArray((11 * 10), value); }

        public Single[] TempComp010 { get => GetTKArray(121); set => SetTKArray((11 * 11), value); }

        public Single[] TempComp020 { get => GetTKArray(132); set => SetTKArray((11 * 12), value); }

        public Single[] TempComp030 { get => GetTKArray(143); set => SetTKArray((11 * 13), value); }

        public Single[] TempComp040 { get => GetTKArray(154); set => SetTKArray((11 * 14), value); }

        public Single[] TempComp050 { get => GetTKArray(165); set => SetTKArray((11 * 15), value); }

        public Single[] TempComp060 { get => GetTKArray(176); set => SetTKArray((11 * 16), value); }

        public Single[] TempComp070 { get => GetTKArray(187); set => SetTKArray((11 * 17), value); }

        public Single[] TempComp080 { get => GetTKArray(198); set => SetTKArray((11 * 18), value); }

        public Single[] TempComp090 { get => GetTKArray(209); set => SetTKArray((11 * 19), value); }

        public Single[] TempComp100 { get => GetTKArray(220); set => SetTKArray((11 * 20), value); }

        public Single[] TempComp110 { get => GetTKArray(231); set => SetTKArray((11 * 21), value); }

        public Single[] TempComp120 { get => GetTKArray(242); set => SetTKArray((11 * 22), value); }

        public Single[] TempComp130 { get => GetTKArray(253); set => SetTKArray((11 * 23), value); }

        public Single[] TempComp140 { get => GetTKArray(264); set => SetTKArray((11 * 24), value); }

        public Single[] TempComp150 { get => GetTKArray(275); set => SetTKArray((11 * 25), value); }

        public Single[] TempComp160 { get => GetTKArray(286); set => SetTKArray((11 * 26), value); }

        public Single[] TempComp170 { get => GetTKArray(297); set => SetTKArray((11 * 27), value); }

        public Single[] TempComp180 { get => GetTKArray(308); set => SetTKArray((11 * 28), value); }

        public Single[] TempComp190 { get => GetTKArray(319); set => SetTKArray((11 * 29), value); }

        public Single[] TempComp200 { get => GetTKArray(330); set => SetTKArray((11 * 30), value); }

        // Constructor
        public EEPROMDataTempComp_HCD_IC()
        {
            // 31 rows × 11 bytes. Write sends Data.Length bytes before the version byte, so the
            // version lands at its fixed address only while Data keeps this length.
            this.Data = new Byte[341];
        }

        // Read
        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            // 341 table bytes plus the version byte.
            Int32 readLength = 342;
            // 342 / 64 rounds up to 6 reads: five of 64 bytes and a last one of 342 - 320 = 22.
            Int32 readCnt = Convert.ToInt32(Math.Ceiling(readLength / 64d));
            EEPROMData_Probe readCmd = new EEPROMData_Probe();
            readCmd.Length = 64;
            var status = Status.NO_ERROR;
            using (var data = new MemoryStream())
            {
                Int32 i = 0;
                while (i < readCnt)
                {
                    // Data to be read
                    readCmd.Address = Convert.ToUInt16(0x0212 + (i * 64));
                    readCmd.Length = Convert.ToByte(Math.Min(64, readLength - (i * 64)));

                    // Read
                    status = await functions.Read(readCmd);
                    // A failed read ends the loop and leaves Data and TempCompVersion unchanged.
                    if (status != Status.NO_ERROR)
                        break;
                    data.Write(readCmd.Data, 0, readCmd.Data.Length);
                    i++;
                }

                // Evaluate read bytes 
                if (status == Status.NO_ERROR)
                {
                    //Temperatur
                    data.Position = 0;
                    // The table is read before the version byte, matching the EEPROM order.
                    this.Data = data.ReadByteArray(341);
                    this.TempCompVersion = data.ReadBYTE();
                }
            }
            return status;
        }

        // Write
        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            EEPROMData_Probe writeCmd = new EEPROMData_Probe();
            var status = Status.NO_ERROR;
            using (var ms = new MemoryStream())
            {
                //Temperatur
                ms.Write(this.Data, 0, this.Data.Length);
                // Appended after the table, so the stream has the same 342-byte layout Read
                // expects.
                ms.Write(this.TempCompVersion);

                // Write in blockwise 64 bytes
                ms.Position = 0;
                Int32 cnt = 0;
                Byte[] tmp = new Byte[64];
                while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // Position is already past the chunk just read, so Position - cnt is its
                    // offset: 0, 64, up to 320.
                    writeCmd.Address = Convert.ToUInt16(0x0212 + (ms.Position - cnt));
                    writeCmd.Length = Convert.ToByte(cnt);
                    writeCmd.Data = new Byte[cnt];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, cnt);

                    // Write
                    status = await functions.Write(writeCmd);
                    if (status != Status.NO_ERROR)
                        break;
                }
            }
            return status;
        }

        private Single[] GetTKArray(Int32 startIdx)
        {
            Single[] tmpLine = new Single[11];
            for (Int32 i = 0; i < 11; i++)
            {
                // Bytes of 128 or more are two's-complement negatives: 246 becomes -10, which is
                // -1.0 after scaling by 1/10.
                Single tmp = this.Data[startIdx + i];

                // Negative values
                if (tmp >= 128.0)
                    tmp -= 256.0f;
                tmpLine[i] = tmp / 10.0f;
            }
            return tmpLine;
        }

        /// <summary>
        /// value must have at least 11 entries. Only Data bytes startIdx to startIdx + 10 change,
        /// and nothing reaches the device until Write runs.
        /// </summary>
        private void SetTKArray(Int32 startIdx, Single[] value)
        {
            for (Int32 i = 0; i < 11; i++)
            {
                // Clamping comes before rounding, so the stored range is -128 to 127 tenths (-12.8
                // to 12.7). For example, -1.04 becomes -10.4, rounds to -10 and is stored as 246.
                Single tmp = value[i] * 10.0f;

                // High limit
                tmp = Math.Min(tmp, 127.0f);

                // Low limit
                tmp = Math.Max(tmp, -128.0f);

                // Math.Round sends halves to the even neighbour: 0.25 gives 2.5, which is stored
                // as 2.
                tmp = (Single)Math.Round(tmp);

                // Negative values
                if (tmp < 0)
                    tmp = tmp + 256;

                // Bytes
                this.Data[startIdx + i] = Convert.ToByte(tmp);
            }
        }
    }
}

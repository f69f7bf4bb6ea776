/*
 * Uses the same read/write scheme as the HCD_IC compensation block, but smaller: 155 bytes at
 * EEPROM address 0x0212. The block holds 14 rows of 11 signed tenths (154 bytes) and a trailing
 * version byte. Read fetches three pieces and splits them into Data and TempCompVersion; Write
 * joins them and sends 64-byte chunks. The row properties decode and encode 11-byte slices of
 * Data.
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
    [FirmwareIdIdentify(Enums.FirmwareID.HCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMDataTempComp_Probe : IObjectCustomReader, IObjectCustomWriter
    {
        // EEPROM
        public Byte[] Data { get; set; }
        /// <summary>
        /// Stored at 0x0212 + 154 = 0x02AC, straight after the table.
        /// </summary>
        public Byte TempCompVersion { get; set; }

        /// <summary>
        /// Row k sits at byte 11 * k, e.g. TempComp000 is row 4 at byte 44. The getter returns a
        /// copy, so assign the whole row back after editing it.
        /// </summary>
        public Single[] TempCompMinus40 { get => GetTKArray(0); set => SetTKArray(0, value); }

        public Single[] TempCompMinus30 { get => GetTKArray(11); set => SetTKArray(11, value); }

        public Single[] TempCompMinus20 { get => GetTKArray(22); set => SetTKArray(22, value); }

        public Single[] TempCompMinus10 { get => GetTKArray(33); set => SetTKArray(33, value); }

        public Single[] TempComp000 { get => GetTKArray(44); set => SetTKArray(44, value); }

        public Single[] TempComp010 { get => GetTKArray(55); set => SetTKArray(55, value); }

        public Single[] TempComp020 { get => GetTKArray(66); set => SetTKArray(66, value); }

        public Single[] TempComp030 { get => GetTKArray(77); set => SetTKArray(77, value); }

        public Single[] TempComp040 { get => GetTKArray(88); set => SetTKArray(88, value); }

        public Single[] TempComp050 { get => GetTKArray(99); set => SetTKArray(99, value); }

        public Single[] TempComp060 { get => GetTKArray(110); set => SetTKArray(110, value); }

        public Single[] TempComp070 { get => GetTKArray(121); set => SetTKArray(121, value); }

        public Single[] TempComp080 { get => GetTKArray(132); set => SetTKArray(132, value); }

        public Single[] TempComp090 { get => GetTKArray(143); set => SetTKArray(143, value); }

        // Constructor
        public EEPROMDataTempComp_Probe()
        {
            // 14 rows × 11 bytes. Write's version byte lands at 0x02AC only while Data keeps this
            // length.
            this.Data = new Byte[154];
        }

        // Read
        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            Int32 readLength = 155;
            // 155 / 64 rounds up to 3 reads, of 64, 64 and 27 bytes.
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
                    // On failure nothing is decoded, so Data and TempCompVersion keep their
                    // previous values.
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
                    // Table first, then the version byte, in EEPROM order.
                    this.Data = data.ReadByteArray(154);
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
                ms.Write(this.TempCompVersion);

                // Write in blockwise 64 bytes
                ms.Position = 0;
                Int32 cnt = 0;
                Byte[] tmp = new Byte[64];
                while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // Chunk offsets are 0, 64 and 128; the last chunk carries 27 bytes, including
                    // the version.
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
                // Values from 128 to 255 stand for negatives: 200 becomes -56, which is -5.6.
                Single tmp = this.Data[startIdx + i];

                // Negative values
                if (tmp >= 128.0)
                    tmp -= 256.0f;
                tmpLine[i] = tmp / 10.0f;
            }
            return tmpLine;
        }

        private void SetTKArray(Int32 startIdx, Single[] value)
        {
            for (Int32 i = 0; i < 11; i++)
            {
                // Rounding comes before clamping, unlike the HCD_IC class. For example, 20.0 gives
                // 200, is clipped to 127 and reads back as 12.7, while -3.0 gives -30 and is
                // stored as 226.
                Single tmp = (Single)Math.Round(value[i] * 10.0f);

                // High limit
                tmp = Math.Min(tmp, 127.0f);

                // Low limit
                tmp = Math.Max(tmp, -128.0f);

                // Negative values
                if (tmp < 0)
                    tmp = tmp + 256;

                // Bytes
                this.Data[startIdx + i] = Convert.ToByte(tmp);
            }
        }
    }
}

/*
 * Reads and writes a 202-byte output temperature-compensation block in EEPROM, at the address each
 * concrete subclass supplies. Read fetches the block in 64-byte pages with a standard delay
 * between pages. It then decodes four header bytes and two 9-entry Int16 axis lists scaled by 100,
 * and keeps the trailing 9 by 9 Int16 table raw in _Data. The TempComp00 to TempComp08 properties
 * decode and encode one 18-byte row of that table at a time, scaled by 1000. WriteImplementation
 * serialises the same layout again and writes it back in 64-byte chunks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Driver.EEPROM;
using galsaVex.Interfaces;
using galsaVex.PortDriver;

namespace galsaVex.Driver.EEPROM
{
    using Status = galsaVex.PortDriver.PellaRa.Status;
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public abstract class EEPROMDataTempCompOutput_HC2A : BaseEEPROMDataWriter_HF3A, IObjectCustomReader
    {
        // Counts and values
        private const Int32 OutputPointNumber = 9;
        /// <summary>
        /// OutputPointNumber rows of this many Int16 entries make up the table, so one row is 18
        /// bytes and the whole table is 162.
        /// </summary>
        private const Int32 TemperaturePointNumber = 9;
        // EEPROM segmentation
        private const Int32 EepromPageSize = 64;

        // Conversions
        private const Single IndexConversionFactor = 100f;
        /// <summary>
        /// Table entries are stored in thousandths and axis values in hundredths: raw 1500 reads as
        /// 1.5 in a row, and raw 150 reads as 1.5 in an axis list.
        /// </summary>
        private const Single OutputValueConversionFactor = 1000f;

        // EEPROM
        public abstract Int32 EepromAddress { get; }
        public Byte VersionTempComp { get; set; }
        public Enums.OutputRange RangeTempComp { get; set; }
        public Byte CountsTempCompDac { get; set; }
        public Byte CountsTempCompTemp { get; set; }
        public Single[] ValueTempCompDac { get; set; }
        public Single[] ValueTempCompTemp { get; set; }

        /// <summary>
        /// Raw table bytes. Read replaces them wholesale and the row setters edit them in place;
        /// they are never decoded as a whole.
        /// </summary>
        private Byte[] _Data = null;
        /// <summary>
        /// Row k starts at byte k * 18, e.g. TempComp03 at byte 54. The getter returns a new array,
        /// so changing its elements leaves _Data alone, and the row must be assigned back to take
        /// effect.
        /// </summary>
        public Single[] TempComp00 { get => GetTKArray(0 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(0 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp01 { get => GetTKArray(1 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(1 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp02 { get => GetTKArray(2 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(2 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp03 { get => GetTKArray(3 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(3 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp04 { get => GetTKArray(4 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(4 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp05 { get => GetTKArray(5 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(5 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp06 { get => GetTKArray(6 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(6 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp07 { get => GetTKArray(7 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(7 * TemperaturePointNumber * sizeof(Int16), value); }

        public Single[] TempComp08 { get => GetTKArray(8 * TemperaturePointNumber * sizeof(Int16)); set => SetTKArray(8 * TemperaturePointNumber * sizeof(Int16), value); }


        // Constructor
        public EEPROMDataTempCompOutput_HC2A() : base()
        {
            // Starts as 162 zero bytes, so rows can be read or set before any Read.
            this._Data = new Byte[OutputPointNumber * TemperaturePointNumber * sizeof(Int16)];
            this.ValueTempCompDac = new Single[OutputPointNumber];
            this.ValueTempCompTemp = new Single[TemperaturePointNumber];
        }

        // Read
        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            // Variables
            Status status = Status.NO_ERROR;
            // 162 table bytes + 36 axis bytes + 4 header bytes = 202.
            Int32 readLength = (OutputPointNumber * TemperaturePointNumber * sizeof(Int16)) + ((TemperaturePointNumber + OutputPointNumber) * sizeof(Int16)) + (4 * sizeof(Byte));
            // 202 / 64 rounds up to 4 reads: three full pages and one of 10 bytes.
            Int32 readCnt = Convert.ToInt32(Math.Ceiling(readLength / (Double)EepromPageSize));
            var readCmd = new EEPROMData_Probe();
            // A device-backed reader supplies its own command instance; otherwise the
            // default-constructed one is used.
            if (functions is wBaseDevice device)
            {
                readCmd = device.CreateSpecific<EEPROMData_Probe>();
            }
            readCmd.Length = EepromPageSize;

            status = Status.NO_ERROR;
            using (MemoryStream data = new MemoryStream())
            {
                for (Int32 i = 0; i < readCnt; i++)
                {
                    // Data to be read
                    readCmd.Address = Convert.ToUInt16(this.EepromAddress + (i * EepromPageSize));
                    // Requests a full page, except for the remainder on the last pass: min(64, 202
                    // - 192) = 10.
                    readCmd.Length = Convert.ToByte(Math.Min(EepromPageSize, readLength - (i * EepromPageSize)));

                    // Read
                    status = await functions.Read(readCmd);
                    // On failure the loop stops and the properties keep their old values, because
                    // decoding below runs only on success.
                    if (status != Status.NO_ERROR)
                        break;
                    data.Write(readCmd.Data, 0, readCmd.Data.Length);
                    // No delay follows the final page.
                    if (i < readCnt - 1)
                        await EEPROMCommunicationWaiter.WaitStandardDelay();
                }

                // Evaluate read bytes
                if (status == Status.NO_ERROR)
                {
                    // Decoding order must match the order WriteImplementation uses: header, DAC
                    // axis, temperature axis, then table.
                    data.Position = 0;
                    this.VersionTempComp = data.ReadBYTE();
                    this.RangeTempComp = (Enums.OutputRange)data.ReadBYTE();
                    this.CountsTempCompDac = data.ReadBYTE();
                    this.CountsTempCompTemp = data.ReadBYTE();

                    for (Int32 i = 0; i < OutputPointNumber; i++)
                    {
                        // Raw hundredths, e.g. 2550 becomes 25.5.
                        this.ValueTempCompDac[i] = data.ReadShort() / IndexConversionFactor;
                    }
                    for (Int32 i = 0; i < TemperaturePointNumber; i++)
                    {
                        this.ValueTempCompTemp[i] = data.ReadShort() / IndexConversionFactor;
                    }
                    // The last 162 bytes stay undecoded; the TempCompNN properties interpret them
                    // on demand.
                    this._Data = data.ReadByteArray(OutputPointNumber * TemperaturePointNumber * sizeof(Int16));
                }
            }

            // Return status
            return status;
        }

        // Write
        public async override Task<Status> WriteImplementation(IObjectCustomReadWriteFunctions functions)
        {
            // Variables
            var writeCmd = new EEPROMData_Probe();
            if (functions is wBaseDevice device)
            {
                writeCmd = device.CreateSpecific<EEPROMData_Probe>();
            }
            Status status = Status.NO_ERROR;
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(this.VersionTempComp);
                ms.Write((Byte)this.RangeTempComp);
                ms.Write(this.CountsTempCompDac);
                ms.Write(this.CountsTempCompTemp);
                for (Int32 i = 0; i < OutputPointNumber; i++)
                {
                    // The cast truncates toward zero, so 12.349 is written as 1234 and reads back
                    // as 12.34.
                    ms.Write((Int16)(this.ValueTempCompDac[i] * IndexConversionFactor));
                }
                for (Int32 i = 0; i < TemperaturePointNumber; i++)
                {
                    ms.Write((Int16)(this.ValueTempCompTemp[i] * IndexConversionFactor));
                }
                // Table bytes follow the 40 header and axis bytes, the same layout Read expects.
                ms.Write(this._Data, 0, this._Data.Length);

                // Write in blockwise 64 bytes
                ms.Position = 0;
                Int32 cnt = 0;
                Byte[] tmp = new Byte[EepromPageSize];
                while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // ms.Position has already moved past the chunk, so subtracting cnt gives the
                    // chunk's offset: 0, 64, 128, then 192 for the last 10-byte chunk.
                    writeCmd.Address = Convert.ToUInt16(this.EepromAddress + (ms.Position - cnt));
                    writeCmd.Length = Convert.ToByte(cnt);
                    // A new array for each chunk keeps the command's data at exactly cnt bytes.
                    writeCmd.Data = new Byte[cnt];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, cnt);

                    // Write
                    status = await functions.Write(writeCmd);
                    if (status != Status.NO_ERROR)
                        break;
                    // Unlike Read, a wait follows every chunk including the last, and
                    // WaitBetweenWriteChunks receives the chunk size.
                    await EEPROMCommunicationWaiter.WaitBetweenWriteChunks(cnt);
                }
            }

            // Return status
            return status;
        }

        // Get TK array
        private Single[] GetTKArray(Int32 startIdx)
        {
            // Copies the row's 18 bytes out, then converts each pair with BitConverter in the
            // machine's byte order and scales by 1/1000. startIdx + 17 must lie inside _Data.
            Single[] tmpLine = new Single[TemperaturePointNumber];
            Byte[] ba = new Byte[TemperaturePointNumber * sizeof(Int16)];
            for (Int32 i = 0; i < (TemperaturePointNumber * sizeof(Int16)); i++)
            {
                ba[i] = this._Data[startIdx + i];
            }
            for (Int32 i = 0; i < TemperaturePointNumber; i++)
            {
                Single tmp = BitConverter.ToInt16(ba, i * sizeof(Int16));
                tmpLine[i] = tmp / OutputValueConversionFactor;
            }
            return tmpLine;
        }
        private void SetTKArray(Int32 startIdx, Single[] value)
        {
            // value must hold at least 9 entries; any extra entries are ignored.
            Int32 dataIdx = startIdx;
            for (Int32 i = 0; i < TemperaturePointNumber; i++)
            {
                // Variables
                Single tmp = value[i] * OutputValueConversionFactor;

                // High limit
                tmp = Math.Min(tmp, Int16.MaxValue);

                // Low limit
                tmp = Math.Max(tmp, Int16.MinValue);

                // Bytes
                Byte[] ba = BitConverter.GetBytes(Convert.ToInt16(tmp));
                // Each entry is scaled by 1000 and clamped to the Int16 range before
                // Convert.ToInt16 rounds it to an integer. For example, 40.0 becomes 40000, is
                // clipped to 32767 and reads back as 32.767.
                Int32 byteCnt = sizeof(Int16);
                // The bytes come from BitConverter, so they use the same machine byte order the
                // getter expects.
                Array.Copy(ba, 0, this._Data, dataIdx, byteCnt);
                dataIdx += byteCnt;
            }
        }
    }

    // Endpoints
    [ClassNiceName("Output temperature compensation 1")]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2AHeated)]
    public class EEPROMDataTempCompOutput_HC2U : EEPROMDataTempCompOutput_HC2A
    {
        /// <summary>
        /// This block starts at 0x1400; with 202 bytes it ends at 0x14C9.
        /// </summary>
        public override Int32 EepromAddress => 0x1400;
    }

    [ClassNiceName("Output temperature compensation 1")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    public class EEPROMDataTempCompOutput_HC2A_1 : EEPROMDataTempCompOutput_HC2A
    {
        /// <summary>
        /// Blocks 1 to 4 sit 0x100 (256) bytes apart from 0x1040 onward, so each 202-byte block
        /// ends before the next one starts, e.g. 0x1040 + 202 = 0x110A.
        /// </summary>
        public override Int32 EepromAddress => 0x1040;
    }

    [ClassNiceName("Output temperature compensation 2")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_2 : EEPROMDataTempCompOutput_HC2A
    {
        public override Int32 EepromAddress => 0x1140;
    }

    [ClassNiceName("Output temperature compensation 3")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_3 : EEPROMDataTempCompOutput_HC2A
    {
        public override Int32 EepromAddress => 0x1240;
    }

    [ClassNiceName("Output temperature compensation 4")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class EEPROMDataTempCompOutput_HC2A_4 : EEPROMDataTempCompOutput_HC2A
    {
        public override Int32 EepromAddress => 0x1340;
    }
}

/*
 * Implements two firmware update paths and the progress event they share. The Clip family parses
 * an Intel HEX image into a flat buffer. It then drives the STM32 system bootloader over a serial
 * port through the injected read/write functions: sync, extended erase, block writes, then Go. The
 * LAN family sends a raw .bin image as Modbus firmware-update commands. These are an init read
 * that reports the package size and count, one data write per package (with runs of all-0xFF
 * packages collapsed), and an end write carrying the file's trailing two CRC bytes. Both paths
 * start at Write, which must supply the functions object before anything else runs.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;
using galsaVex.PlattformImplementations;

#region Device.Firmware
namespace galsaVex.Driver.FirmwareUpdate
{
    using Status = galsaVex.PortDriver.PellaRa.Status;
    /// <summary>
    /// Base for firmware updaters; subclasses supply the image source and call UpdateProgress as
    /// blocks or packages complete.
    /// </summary>
    [ClassNiceName("Firmware update")]
    public abstract class FirmwareUpdateData : ICommunicationProgress, IFirmwareUpdateData_Base
    {
        public event EventHandler<ProgressEventArgs> ProgressEvent;

        #region Device.Firmware


        /// <summary>
        /// Raises ProgressEvent with the current and total counts; it does nothing when no handler
        /// is attached.
        /// </summary>
        protected void UpdateProgress(int blockCount, int maxBlockCounts)
        {
            ProgressEvent?.Invoke(this, new ProgressEventArgs(blockCount, maxBlockCounts));
        }

        public abstract string FirmwareFile { get; set; }
        public abstract byte[] FirmwareData { get; set; }

        #endregion
    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
    [FirmwareIdIdentify(FirmwareID.ServiceClip)]
    public class FirmwareUpdateData_TCD : FirmwareUpdateData_Clip
    {
        /// <summary>
        /// The base constructor runs first, so APP_START_ADDR 0x08000000 and BLOCK_SIZE 256 are
        /// kept; only the page layout changes, giving an image buffer of 64 * 2048 = 131072 bytes.
        /// </summary>
        public FirmwareUpdateData_TCD() : base()
        {
            PAGE_SIZE = 2048;
            PAGE_COUNT = 64;
        }

    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class FirmwareUpdateData_HF3A : FirmwareUpdateData_Clip
    {
        /// <summary>
        /// As with TCD, only the page layout is replaced; the buffer becomes 128 * 2048 = 262144
        /// bytes and the erase list names pages 0..127.
        /// </summary>
        public FirmwareUpdateData_HF3A() : base()
        {
            PAGE_SIZE = 2048;
            PAGE_COUNT = 128;
        }
    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class FirmwareUpdateData_Clip : FirmwareUpdateData, IObjectCustomWriter
    {
        /// <summary>
        /// Used when FwUpdateBaudrate is null.
        /// </summary>
        private const int DefaultFwUpdateBaudrate = 115200;

        private IObjectCustomReadWriteFunctions _functions;

        /// <summary>
        /// Base address subtracted from HEX record addresses to index the image buffer.
        /// </summary>
        public int APP_START_ADDR { get; set; }
        public int PAGE_SIZE { get; set; }
        /// <summary>
        /// PAGE_SIZE * PAGE_COUNT sizes the image buffer. PAGE_COUNT - 1 is sent as a single byte
        /// in the erase command, so PAGE_COUNT must stay within 1..256.
        /// </summary>
        public int PAGE_COUNT { get; set; }
        /// <summary>
        /// Bytes per WriteMemory call; its length byte is BLOCK_SIZE - 1, so BLOCK_SIZE must stay
        /// within 1..256.
        /// </summary>
        public int BLOCK_SIZE { get; set; }

        public override string FirmwareFile { get; set; }
        public override byte[] FirmwareData { get; set; }
        public int? FwUpdateBaudrate { get; set; }

        /// <summary>
        /// Default Clip layout: 256 pages of 128 bytes, giving a 32768-byte image buffer written in
        /// 256-byte blocks.
        /// </summary>
        public FirmwareUpdateData_Clip()
        {
            APP_START_ADDR = 0x08000000;
            PAGE_SIZE = 128;
            PAGE_COUNT = 256;
            BLOCK_SIZE = 256;
        }

        /// <summary>
        /// Bootloader reply bytes; only ACK counts as success in CheckACK, so a NACK is handled
        /// like a timeout.
        /// </summary>
        public const byte ACK = 0x79;
        public const byte NACK = 0x1F;
        /// <summary>
        /// Command codes of the STM32 UART bootloader; this class sends only ExtendedErase,
        /// WriteMemory and Go.
        /// </summary>
        public enum STM32BootloaderCmd : byte
        {
            Get = 0x00,
            GetVersionAndStatus = 0x01,
            GetID = 0x02,
            ReadMemory = 0x03,
            Go = 0x21,
            WriteMemory = 0x31,
            Erase = 0x43,
            ExtendedErase = 0x44,
            WriteProtect = 0x63,
            WriteUnprotect = 0x73,
            ReadoutProtect = 0x82,
            ReadoutUnprotect = 0x92
        };

        #region IObjectCustomWriter
        /// <summary>
        /// Entry point: stores the functions object that every later port call depends on, then
        /// runs the update.
        /// </summary>
        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            _functions = functions;
            return await DoFirmwareUpdate(FirmwareFile);
        }
        #endregion

        #region Device.Firmware
        /// <summary>
        /// FirmwareData takes precedence and is decoded as UTF-8 HEX text. Otherwise the file is
        /// used only if it exists and has a .hex extension (any case). Every other case returns
        /// ParameterError.
        /// </summary>
        private async Task<Status> DoFirmwareUpdate(string fileName)
        {
            if (FirmwareData != null && FirmwareData.Length > 0)
            {
                return await DeviceFirmwareUpdate(Encoding.UTF8.GetString(FirmwareData, 0, FirmwareData.Length));
            }
            else if (OSImpl.File.Exists(fileName))
            {
                if (Path.GetExtension(fileName).ToLower().Equals(".hex"))
                {
                    string firDta = OSImpl.File.ReadAllText(fileName);
                    return await DeviceFirmwareUpdate(firDta);
                }
            }
            return Status.ParameterError;
        }
        #endregion

        #region Device.FirmwareClip FirmwareMs
        /// <summary>
        /// Runs the whole bootloader session on one port handle. Any ACK failure returns
        /// EXCEPTION_ACKNOWLEDGE immediately, and the finally block restores the device baud rate
        /// and closes the port.
        /// </summary>
        private async Task<Status> DeviceFirmwareUpdate(string firmwareData)
        {
            int hnd = 0;
            try
            {
                byte[] fwData = ReadHexFile(firmwareData);
                if (fwData == null)
                {
                    return Status.ParameterError;
                }
                // The parsed image length is already a whole number of blocks, so this division is
                // exact; e.g. 768 bytes / 256 gives 3 blocks.
                int maxBlockCount = (int)Math.Ceiling((double)fwData.Length / BLOCK_SIZE);
                int blockCount = 0;
                hnd = await _functions.OpenPort(10);
                if (hnd > 0)
                {
                    // Uses the device's normal baud rate with no parity for the protocol message
                    // that comes before the bootloader traffic.
                    _functions.ConfigurePort(hnd, string.Format("{0},n,8,1", _functions.DeviceBaudrate));

                    byte[] writeData = new byte[0];
                    // Sends protocol message 0x12 with an empty payload and waits up to 100 for
                    // the reply; any status other than NO_ERROR ends the update with that status.
                    await _functions.WriteProtocolMessage(hnd, 0x12, writeData);
                    var readResult = await _functions.ReadProtocolMessage(hnd, 0x12, 100);
                    if (readResult.Item1 != Status.NO_ERROR)
                        return readResult.Item1;

                    int baudrate = FwUpdateBaudrate ?? DefaultFwUpdateBaudrate;
                    // Even parity is the framing the STM32 UART bootloader expects.
                    var portSettings = $"{baudrate},e,8,1";
                    _functions.ConfigurePort(hnd, portSettings); // neue Baudrate setzen

                    await Task.Delay(1000);

                    // 0x7F is the bootloader sync byte; it must be acknowledged within 500 before
                    // any command is sent.
                    writeData = new byte[] { 0x7F };
                    await _functions.WritePort(hnd, writeData);
                    if (!await CheckACK(hnd, 500))
                    {
                        return Status.EXCEPTION_ACKNOWLEDGE;
                    }
                    await SendBootloaderCommand(hnd, STM32BootloaderCmd.ExtendedErase);
                    if (!await CheckACK(hnd, 100))
                    {
                        return Status.EXCEPTION_ACKNOWLEDGE;
                    }
                    // Extended-erase payload: page count minus one as two bytes (high byte 0),
                    // then each page number as two bytes MSB first, then a placeholder for the
                    // checksum. For PAGE_COUNT 64 this is 2 + 128 + 1 = 131 bytes.
                    List<byte> bl = new List<byte>();
                    bl.Add(0);
                    bl.Add((byte)(PAGE_COUNT - 1));
                    for (int i = 0; i < PAGE_COUNT; i++)
                    {
                        // On little-endian hosts BitConverter yields low byte first, so reversing
                        // gives the MSB-first order the bootloader reads.
                        bl.AddRange(BitConverter.GetBytes((ushort)i).Reverse());
                    }
                    bl.Add(0);
                    writeData = bl.ToArray();
                    // XOR of all preceding bytes is written into the last byte, which starts at
                    // zero; the same pattern is used for the address and data frames below.
                    for (int bi = 0; bi < writeData.Length - 1; bi++)
                    {
                        writeData[writeData.Length - 1] ^= writeData[bi];
                    }
                    await _functions.WritePort(hnd, writeData);
                    // Erasing can take far longer than other steps, hence the 5000 timeout.
                    if (!await CheckACK(hnd, 5000))
                    {
                        return Status.EXCEPTION_ACKNOWLEDGE;
                    }
                    for (int bc = 0; bc < maxBlockCount; bc++)
                    {
                        await SendBootloaderCommand(hnd, STM32BootloaderCmd.WriteMemory);
                        if (!await CheckACK(hnd, 100))
                        {
                            return Status.EXCEPTION_ACKNOWLEDGE;
                        }
                        // The block address is built from a fixed 0x08000000 base, not from
                        // APP_START_ADDR. E.g. bc 2 gives 0x08000200, sent as 08 00 02 00 with
                        // checksum 0x0A.
                        int targetAddr = 0x08000000 + (bc * BLOCK_SIZE);
                        writeData = new byte[5];
                        Array.Copy(BitConverter.GetBytes(targetAddr).Reverse().ToArray(), writeData, 4);
                        for (int bi = 0; bi < writeData.Length - 1; bi++)
                        {
                            writeData[writeData.Length - 1] ^= writeData[bi];
                        }
                        await _functions.WritePort(hnd, writeData);
                        if (!await CheckACK(hnd, 100))
                        {
                            return Status.EXCEPTION_ACKNOWLEDGE;
                        }

                        // Only the final block could be shorter, and since the image is
                        // block-aligned every block here is BLOCK_SIZE long.
                        int blockSize = fwData.Length - (bc * BLOCK_SIZE);
                        blockSize = Math.Min(blockSize, BLOCK_SIZE);
                        writeData = new byte[1 + blockSize + 1];
                        // Frame is length-minus-one, data, XOR checksum; e.g. 256 data bytes give
                        // a 258-byte frame starting with 0xFF.
                        writeData[0] = (byte)(blockSize - 1);
                        Array.Copy(fwData, bc * BLOCK_SIZE, writeData, 1, blockSize);
                        for (int bi = 0; bi < writeData.Length - 1; bi++)
                        {
                            writeData[writeData.Length - 1] ^= writeData[bi];
                        }
                        await _functions.WritePort(hnd, writeData);
                        if (!await CheckACK(hnd, 500))
                        {
                            return Status.EXCEPTION_ACKNOWLEDGE;
                        }
                        blockCount++;
                        #region Device.Firmware
                        UpdateProgress(blockCount, maxBlockCount);
                        #endregion
                    }
                    // Go frame: command, then the start address 0x08000000 MSB first with checksum
                    // 08 ^ 00 ^ 00 ^ 00 = 0x08.
                    await SendBootloaderCommand(hnd, STM32BootloaderCmd.Go);
                    if (!await CheckACK(hnd, 100))
                    {
                        return Status.EXCEPTION_ACKNOWLEDGE;
                    }
                    writeData = new byte[] { 0x08, 0x00, 0x00, 0x00, 0x08 };
                    await _functions.WritePort(hnd, writeData);
                    writeData = new byte[1];
                    if (!await CheckACK(hnd, 100))
                    {
                        return Status.EXCEPTION_ACKNOWLEDGE;
                    }
                    #region Device.Firmware
                    UpdateProgress(maxBlockCount, maxBlockCount);
                    #endregion
                    return Status.NO_ERROR;
                }
            }
            catch { }
            finally
            {
                // Runs on success, on early returns and after exceptions alike, whenever a handle
                // was opened.
                if (hnd > 0)
                {
                    _functions.ConfigurePort(hnd, string.Format("{0},n,8,1", _functions.DeviceBaudrate));
                    await _functions.ClosePort(hnd);
                }
            }
            // Reached when OpenPort gave no positive handle or an exception was swallowed by the
            // empty catch.
            return Status.RX_TIMEOUT;
        }

        /// <summary>
        /// Parses Intel HEX text into a buffer pre-filled with 0xFF and trimmed to whole blocks. It
        /// returns null when no EOF record is reached, a line is not a record, or any parse or
        /// index error occurs.
        /// </summary>
        private byte[] ReadHexFile(string firmwareData)
        {
            try
            {
                bool readFinished = false;
                int addr = 0;
                int addrBase = 0;
                byte[] rawData = new byte[PAGE_COUNT * PAGE_SIZE];
                using (StringReader sr = new StringReader(firmwareData))
                {
                    for (int fwi = 0; fwi < rawData.Length; fwi++)
                    {
                        rawData[fwi] = 0xFF;
                    }
                    // A line that does not start with ':' or is shorter than 11 characters stops
                    // parsing; without an EOF record first, this leads to null.
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        if (line[0] != ':' || line.Length < 11)
                        {
                            break;
                        }
                        // The record type sits in characters 7..8, after the colon, the byte count
                        // (1..2) and the 16-bit address (3..6).
                        if (line.Substring(7, 2) == "01") // EOF
                        {
                            readFinished = true;
                            break;
                        }
                        if (line.Substring(7, 2) == "04") // Extended Address
                        {
                            // An extended linear address record supplies the upper 16 bits; e.g.
                            // 0800 gives addrBase 0x08000000.
                            addrBase = Convert.ToInt32(line.Substring(9, 4), 16) * 0x10000;
                        }
                        if (line.Substring(7, 2) == "00")
                        {
                            addr = addrBase + Convert.ToInt32(line.Substring(3, 4), 16);
                            int count = Convert.ToInt32(line.Substring(1, 2), 16);
                            for (int byt = 0; byt < count; byt++)
                            {
                                int b = Convert.ToInt32(line.Substring(byt * 2 + 9, 2), 16);
                                // Data below APP_START_ADDR or beyond the buffer throws, and the
                                // catch turns that into null.
                                rawData[addr - APP_START_ADDR] = Convert.ToByte(b);
                                addr++;
                            }
                        }
                    }
                    if (readFinished)
                    {
                        // Size is rounded up to whole blocks from the address after the last
                        // written byte; e.g. data up to 0x08000200 with BLOCK_SIZE 256 gives
                        // ceil(0x201/256)*256 = 768 bytes.
                        int newSize = Convert.ToInt32(Math.Ceiling((double)(addr - APP_START_ADDR) / BLOCK_SIZE)) * BLOCK_SIZE;
                        // addr is the address after the last data byte of the final data record,
                        // not the highest address seen.
                        byte[] newArray = new byte[newSize];
                        Array.Copy(rawData, 0, newArray, 0, newSize);
                        return newArray;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
                // Callers treat null as ParameterError.
                return null;
            }
        }

        /// <summary>
        /// Sends the command byte followed by its bitwise complement, e.g. WriteMemory 0x31 goes
        /// out as 0x31 0xCE.
        /// </summary>
        private async Task SendBootloaderCommand(int portHnd, STM32BootloaderCmd cmd)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((byte)cmd);
                ms.Write((byte)~(byte)cmd);
                byte[] writeData = ms.ToArray();
                await _functions.WritePort(portHnd, writeData);
            }
        }

        /// <summary>
        /// Reads a single byte within the timeout; a NACK, a different byte or an empty read all
        /// yield false.
        /// </summary>
        private async Task<bool> CheckACK(int hnd, int timeout)
        {
            byte[] readAnsw = await _functions.ReadPort(hnd, 1, timeout);
            if (readAnsw.Length == 1 && readAnsw[0] == ACK)
            {
                return true;
            }
            return false;
        }
        #endregion
    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    public class FirmwareUpdateData_LanDevices : FirmwareUpdateData, IObjectCustomWriter
    {
        private IObjectCustomReadWriteFunctions _functions;

        public override string FirmwareFile { get; set; }
        public override byte[] FirmwareData { get; set; }

        /// <summary>
        /// Stores the functions object used by every later Read/Write call, then runs the update.
        /// </summary>
        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            _functions = functions;
            return await DoFirmwareUpdate(FirmwareFile);
        }

        /// <summary>
        /// FirmwareData takes precedence and is sent as raw bytes; otherwise only an existing .bin
        /// file (any case) is read.
        /// </summary>
        private async Task<Status> DoFirmwareUpdate(string fileName)
        {
            if (FirmwareData != null && FirmwareData.Length > 0)
            {
                return await DeviceFirmwareUpdate(FirmwareData);
            }
            else if (OSImpl.File.Exists(fileName))
            {
                if (Path.GetExtension(fileName).ToLower().Equals(".bin"))
                {
                    byte[] firDta = OSImpl.File.ReadAllBytes(fileName);
                    return await DeviceFirmwareUpdate(firDta);
                }
            }
            return Status.ParameterError;
        }

        /// <summary>
        /// Init read, then one data write per package or per run of blank packages, then an end
        /// write. The end write is sent even after the loop breaks early, and only its status
        /// decides the result.
        /// </summary>
        private async Task<Status> DeviceFirmwareUpdate(byte[] fileData)
        {
            var secInitCmd = new FirmwareUpdateData_LanDevices_Init();
            Status status = await _functions.Read(secInitCmd);
            if (status == Status.NO_ERROR && secInitCmd.Status == 1)
            {
                // The last two bytes of the image are taken as the CRC for the end command; the
                // rest is the firmware payload.
                byte[] fwData = new byte[fileData.Length - 2];
                byte[] crcData = new byte[2];
                Array.Copy(fileData, 0, fwData, 0, fwData.Length);
                Array.Copy(fileData, fwData.Length, crcData, 0, crcData.Length);
                // Package size and count come from the device; firmware beyond pkgCount * pkgSize
                // is never sent.
                ushort pkgCount = secInitCmd.PartCount;
                ushort pkgSize = secInitCmd.PartLength;
                for (int pi = 0; pi < pkgCount; pi++)
                {
                    byte[] pkgData = new byte[pkgSize];
                    // Each package is read at pi * pkgSize; where the firmware ends before
                    // pkgCount * pkgSize bytes, the rest reads as erased flash (0xFF).
                    Array.Fill(pkgData, (byte)0xFF);
                    if (pi * pkgSize < fwData.Length)
                        Array.Copy(fwData, pi * pkgSize, pkgData, 0, Math.Min(pkgSize, fwData.Length - pi * pkgSize));
                    //lies wie viele Packages auf 0xFF
                    int ffCount = 0;
                    if (pkgData.IsAllFF())
                    {
                        ffCount++;
                        while (true)
                        {
                            // The run stops before the package that would be last. E.g. with
                            // pkgSize 256 and 1024 bytes of firmware, a blank run from package 0
                            // reaches at most ffCount 3 and package 3 is always sent.
                            if (fwData.Length - ((pi + ffCount) * pkgSize) <= pkgSize)
                            {
                                //es folgt kein weiteres Package mehr, daher darf dieses auch nicht übersprungen werden
                                break;
                            }
                            byte[] nextData = new byte[pkgSize];
                            Array.Copy(fwData, (pi + ffCount) * pkgSize, nextData, 0, pkgSize);
                            if (!nextData.IsAllFF())
                            {
                                break;
                            }
                            ffCount++;
                            // FFCount is sent as a ushort, so the run is capped below 0xFFFF.
                            if (ffCount >= 0xFFFF)
                            {
                                break;
                            }
                        }
                    }
                    var sendFWDataCmd = new FirmwareUpdateData_LanDevices_Data();
                    if (ffCount == 0)
                    {
                        sendFWDataCmd.FFMode = false;
                        sendFWDataCmd.Data = pkgData;
                        status = await _functions.Write(sendFWDataCmd);
                    }
                    else
                    {
                        // Gerät hat hier alle Packages mit 0xFF ignoriert   
                        sendFWDataCmd.FFMode = true;
                        sendFWDataCmd.FFCount = (ushort)ffCount;
                        status = await _functions.Write(sendFWDataCmd);
                        // Together with the loop's pi++, this moves pi to the first package after
                        // the run; e.g. pi 0 with ffCount 3 continues at 3.
                        pi += (ffCount - 1); // überflüssige Batches überspringen
                    }
                    // Besides a transport error, the device must answer 1 for every package but
                    // the last and 0 for the last; e.g. with pkgCount 4, pi 3 expects 0.
                    if (status != Status.NO_ERROR
                        || (status == Status.NO_ERROR && sendFWDataCmd.Status != 1 && pi < pkgCount - 1)
                        || (status == Status.NO_ERROR && sendFWDataCmd.Status != 0 && pi == pkgCount - 1))
                    {
                        break;
                    }
                    // Reports the index of the package just handled, after any skip, so it lags
                    // one behind the count sent.
                    UpdateProgress(pi, pkgCount);
                }
                var secEndCmd = new FirmwareUpdateData_LanDevices_EndUpdate();
                secEndCmd.CRC = crcData;
                status = await _functions.Write(secEndCmd);
                // Reported as complete before the end status is checked.
                UpdateProgress(pkgCount, pkgCount);
                if (status == Status.NO_ERROR && secEndCmd.Status == 1)
                {
                    return Status.NO_ERROR;
                }
            }
            return Status.ParameterError;
        }
    }

    [ModbusReadCmd(ModBusCommand.FirmwareUpdate)]
    [AddTimeout(60000)]
    public class FirmwareUpdateData_LanDevices_Init : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public sbyte Status { get; set; }
        public ushort FirmwareId { get; set; }
        public ushort PartLength { get; set; }
        public ushort PartCount { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x01);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                Status = (sbyte)ms.ReadBYTE();
                FirmwareId = ms.ReadUShort();
                PartLength = ms.ReadUShort();
                PartCount = ms.ReadUShort();
            }
        }
    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [AddTimeout(60000)]
    public class FirmwareUpdateData_LanDevices_Data : ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public byte[] Data { get; set; }
        public bool FFMode { get; set; }
        public ushort FFCount { get; set; }

        public sbyte Status { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x02);
                ms.WriteByte((byte)(FFMode ? 1 : 0));
                if (FFMode)
                {
                    ms.Write(FFCount);
                }
                else
                {
                    ms.Write(Data, 0, Data.Length);
                }
                return ms.ToArray();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                Status = (sbyte)ms.ReadBYTE();
            }
        }
    }

    [ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
    [AddTimeout(60000)]
    public class FirmwareUpdateData_LanDevices_EndUpdate : ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public byte[] CRC { get; set; }
        public sbyte Status { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x03);
                ms.Write(CRC, 0, CRC.Length);
                return ms.ToArray();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                Status = (sbyte)ms.ReadBYTE();
            }
        }
    }
}
#endregion

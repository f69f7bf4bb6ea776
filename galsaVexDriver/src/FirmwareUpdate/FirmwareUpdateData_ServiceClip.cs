/*
 * Firmware upload for the service clip over raw protocol messages. SendFirmwareData_ServiceClip
 * takes an Intel HEX image, either from FirmwareData decoded as UTF-8 text or from a .hex file,
 * and parses it into a flat byte image. It then opens a port, sends an init message (0x19),
 * streams the image in numbered blocks (0x1a), and finishes with a CRC32 of the image (0x1b),
 * checking the clip's answer after each step. The port handle is closed in a finally block on
 * every path after a successful open. InitFirmwareUpdate_ServiceClip is a separate, obsolete
 * Modbus command object with a similar init request and answer.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate
{
    using Status = galsaVex.PortDriver.PellaRa.Status;
    [ModbusWriteCmd(Enums.ModBusCommand.InitFirmwareUpdate)]
    [Obsolete]
    public class InitFirmwareUpdate_ServiceClip : ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public byte FirmwareId { get; set; }
        public ushort FirmwareVersion { get; set; }
        public DateTime FirmwareDate { get; set; }

        public uint StartAddress { get; set; }
        public ushort BlockSize { get; set; }
        public ushort PageCount { get; set; }
        public ushort PageSize { get; set; }

        [Category("Status")]
        public byte UpdateState { get; private set; }
        [Category("Status")]
        public ushort PackageSize { get; private set; }
        [Category("Status")]
        public ushort MaxPackages { get; private set; }

        #region ISerializeWriteParameter

        public byte[] SerializeWriteParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.Write(FirmwareId);
                c.Write(FirmwareVersion);
                c.Write(FirmwareDate);
                c.Write(StartAddress);
                c.Write(BlockSize);
                c.Write(PageCount);
                c.Write(PageSize);
                return c.ToArray();
            }
        }
        #endregion

        #region IDeserializeWriteAnswer
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.UpdateState = c.ReadBYTE();
                this.PackageSize = c.ReadUShort();
                this.MaxPackages = c.ReadUShort();
            }
        }
        #endregion
    }

    [FirmwareIdPropertyIdIdentify(Enums.FirmwareID.ServiceClip, 0x0001)]
    [ModbusWriteCmd(Enums.ModBusCommand.SendFirmwareData)]
    [ClassNiceName("SendFirmwareUpdateData")]
    public class SendFirmwareData_ServiceClip : FirmwareUpdateData, IObjectCustomWriter
    {
        /// <summary>
        /// Commands are sent through the functions object handed to Write, so Write must run before
        /// any private step that uses _functions.
        /// </summary>
        IObjectCustomReadWriteFunctions _functions;

        public override string FirmwareFile { get; set; }
        public override byte[] FirmwareData { get; set; }

        public byte FirmwareId { get; set; }
        public ushort FirmwareVersion { get; set; }
        public DateTime FirmwareDate { get; set; }

        public int APP_START_ADDR { get; set; }
        public int PAGE_COUNT { get; set; }
        public int PAGE_SIZE { get; set; }
        public int BLOCK_SIZE { get; set; }

        public Enums.FirmwareUpdateState UpdateState { get; private set; }
        public ushort InitPackageSize { get; private set; }
        public ushort InitPackagesCount { get; private set; }
        public uint FirmwareCrc { get; private set; }

        /// <summary>
        /// The defaults describe the target memory. PAGE_COUNT times PAGE_SIZE is 256 x 0x80 =
        /// 32768 bytes, the size of the image buffer ReadHexFile fills, starting at APP_START_ADDR
        /// 0x08000000. BLOCK_SIZE 256 is the data length per block message.
        /// </summary>
        public SendFirmwareData_ServiceClip()
        {
            APP_START_ADDR = 0x08000000;
            PAGE_COUNT = 256;
            PAGE_SIZE = 0x80;
            BLOCK_SIZE = 256;
            this.FirmwareDate = System.DateTime.Now;
        }

        #region IObjectCustomWriter

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            this._functions = functions;
            return await DoFirmwareUpdate(FirmwareFile);
        }

        #endregion

        /// <summary>
        /// Non-empty FirmwareData takes precedence and is treated as HEX text. Otherwise the file
        /// is used only if it exists and its lowercased extension is .hex. Every other case returns
        /// ParameterError without opening a port.
        /// </summary>
        private async Task<Status> DoFirmwareUpdate(string fileName)
        {
            if (FirmwareData != null && FirmwareData.Length != 0)
            {
                return await SendFirmwareData(System.Text.Encoding.UTF8.GetString(FirmwareData, 0, FirmwareData.Length));
            }
            else
            {
                //Read Firmware
                if (OSImpl.File.Exists(fileName))
                {
                    var ext = System.IO.Path.GetExtension(fileName).ToLower();
                    if(ext.Equals(".hex"))
                    {
                        var fw_data = OSImpl.File.ReadAllText(fileName);
                        return await SendFirmwareData(fw_data);
                    }
                }
            }
            return  Status.ParameterError;
        }
        private async Task<Status> SendFirmwareData(string firmwareData)
        {
            var hnd = 0;
            try
            {
                byte[] fw_data = this.ReadHexFile(firmwareData);
                if (fw_data == null)
                    return  Status.ParameterError;

                // This is the number of blocks in the parsed image, the number that is sent.
                // Example: 1280 bytes / 256 gives 5.
                var max_blockCount = (ushort)Math.Ceiling((double)fw_data.Length / BLOCK_SIZE);

                // A handle above zero means the port opened. Any other value yields
                // CouldNotConnect, and the finally block skips ClosePort.
                hnd = await _functions.OpenPort(10);
                if (hnd > 0)
                {
                    // InitFirmwareUpdate only updates the fields on a NO_ERROR answer. On a fresh
                    // object, a failed init leaves InitPackageSize at 0, so the size check below
                    // rejects it. The clip must report state 0, echo BLOCK_SIZE as the package
                    // size and PAGE_COUNT as the package count.
                    await InitFirmwareUpdate(hnd);
                    if (this.UpdateState != 0)
                        return  Status.SwException;
                    if (this.InitPackageSize != BLOCK_SIZE)
                        return  Status.SwException;
                    if (this.InitPackagesCount != PAGE_COUNT)
                        return  Status.SwException;


                    var blockCountArr = BitConverter.GetBytes(max_blockCount);
                    // The loop sends the image's blocks; the clip takes up to InitPackagesCount.
                    for (ushort p = 0; p < max_blockCount; p++)
                    {
                        // Each frame is a 4-byte header followed by 256 data bytes at the default
                        // BLOCK_SIZE. The header holds the total block count, then the block
                        // number, each as two bytes in BitConverter order. The copy stays in range
                        // because ReadHexFile rounds the image length up to whole blocks; for
                        // block 2 it copies image bytes 512..767.
                        var data = new byte[260];
                        var numArr = BitConverter.GetBytes(p);
                        data[0] = blockCountArr[0];
                        data[1] = blockCountArr[1];
                        data[2] = numArr[0];
                        data[3] = numArr[1];
                        Array.Copy(fw_data, p * BLOCK_SIZE, data, 4, BLOCK_SIZE);

                        await _functions.WriteProtocolMessage(hnd, 0x1a, data);
                        // Each block is acknowledged before the next one is sent. A non-NO_ERROR
                        // answer ends the upload at once with that status.
                        var status = await _functions.ReadProtocolMessage(hnd, 0x1a, 100);
                        if (status.Item1 != Status.NO_ERROR)
                            return status.Item1;
                        
                        UpdateProgress(p, max_blockCount);
                    }

                    // The end message carries the CRC32 of the whole padded image, so the 0xFF
                    // filler bytes in the last block are part of the checksum.
                    await EndFirmwareUpdate(hnd, fw_data);
                    if (this.UpdateState != Enums.FirmwareUpdateState.Done)
                        return  Status.SwException;

                    UpdateProgress(max_blockCount, max_blockCount);
                    return  Status.NO_ERROR;
                }
                else
                    return  Status.CouldNotConnect;
            }
            catch (Exception)
            {
                return  Status.SwException;
            }
            finally
            {
                if (hnd > 0)
                {
                    
                    await _functions.ClosePort(hnd);
                }
            }
        }

        private async Task InitFirmwareUpdate(int hnd)
        {
            var data = this.SerializeInitParameter();

            await _functions.WriteProtocolMessage(hnd, 0x19, data);
            var status = await _functions.ReadProtocolMessage(hnd, 0x19, 100);
            if (status.Item1 == Status.NO_ERROR)
            {
                this.DeserializeInitAnswer(status.Item2);
            }
        }
        /// <summary>
        /// The clip's state is taken from the second answer byte, the same position
        /// DeserializeInitAnswer reads it from. On a failed read, UpdateState keeps the value from
        /// init.
        /// </summary>
        private async Task EndFirmwareUpdate(int hnd, byte[] fwData)
        {
            var crc32 = new PortDriver.Crc32();
            var fw_crc = crc32.Get(fwData);

            await _functions.WriteProtocolMessage(hnd, 0x1b, BitConverter.GetBytes(fw_crc));
            var status = await _functions.ReadProtocolMessage(hnd, 0x1b, 100);
            if (status.Item1 == Status.NO_ERROR)
            {
                this.UpdateState = (Enums.FirmwareUpdateState)status.Item2[1];
            }
        }
        private byte[] SerializeInitParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.Write(this.FirmwareId);
                c.Write(this.FirmwareVersion);
                c.Write(this.FirmwareDate);
                c.Write(this.APP_START_ADDR);
                c.Write(this.BLOCK_SIZE);
                c.Write(this.PAGE_COUNT);
                c.Write(this.PAGE_SIZE);
                return c.ToArray();
            }
        }
        public void DeserializeInitAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                byte c_data = c.ReadBYTE();
                this.UpdateState = (Enums.FirmwareUpdateState)c.ReadBYTE();
                this.InitPackageSize = c.ReadUShort();
                this.InitPackagesCount = c.ReadUShort();
            }
        }

        /// <summary>
        /// Parses Intel HEX records: characters 1-2 are the byte count, 3-6 the address, 7-8 the
        /// record type, and data starts at 9. The buffer is prefilled with 0xFF so gaps between
        /// records stay 0xFF. Returns null when no 01 record is seen or when any line throws.
        /// </summary>
        private byte[] ReadHexFile(string firmwareData)
        {
            try
            {
                var eofFound = false;
                var ipos = 0;
                var offset = 0;

                var fw_array = new byte[this.PAGE_COUNT * this.PAGE_SIZE];
                using (var reader = new System.IO.StringReader(firmwareData))
                {
                    for (var i = 0; i < fw_array.Length; i++)
                        fw_array[i] = 0xff;

                    while (reader.Peek() >= 0)
                    {
                        var line = reader.ReadLine();
                        // Parsing stops at the first line that does not start with ':' or is
                        // shorter than 11 characters. If that happens before the 01 record,
                        // eofFound stays false and null is returned. An empty line makes line[0]
                        // throw, which the catch turns into null.
                        if (line[0] != ':' || line.Length < 11)
                            break;

                        if (line.Substring(7, 2) == "01")
                        {
                            eofFound = true;
                            break;
                        }
                        // Type 04 sets the upper 16 address bits. Data 0800 gives an offset of
                        // 0x0800 * 0x10000 = 0x08000000, and later data records add their 16-bit
                        // address to it.
                        if (line.Substring(7, 2) == "04")
                            offset = Convert.ToInt32(line.Substring(9, 4), 16) * 0x10000;

                        if (line.Substring(7, 2) == "00")
                        {
                            ipos = offset + Convert.ToInt32(line.Substring(3, 4), 16);
                            var num1 = Convert.ToInt32(line.Substring(1, 2), 16);
                            for (var i = 0; i < num1; i++)
                            {
                                var num2 = Convert.ToInt32(line.Substring(i * 2 + 9, 2), 16);
                                // Indexing is relative to APP_START_ADDR: with that offset, a data
                                // record at address 0x0100 writes to fw_array[0x100]. At the
                                // defaults, addresses below the start or past the 32768-byte
                                // buffer throw and end in null.
                                fw_array[ipos - this.APP_START_ADDR] = Convert.ToByte(num2);
                                ++ipos;
                            }
                        }
                    }
                    if (eofFound)
                    {
                        // The length is rounded up to whole blocks from the last written address.
                        // Example: end ipos 0x08000301 gives 0x301 / 256 rounded up = 4, so 1024 bytes.
                        var len = Convert.ToInt32(Math.Ceiling((double)(ipos - this.APP_START_ADDR) / (double)this.BLOCK_SIZE)) * this.BLOCK_SIZE;
                        var fw_data = new byte[len];
                        Array.Copy(fw_array, 0, fw_data, 0, len);
                        return fw_data;
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }
    }
}

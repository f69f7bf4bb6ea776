/*
 * Flashes an Intel HEX firmware image to a device over a port opened through the functions object
 * handed to Write. Write must run first, because it stores that object for every later port call.
 * DoFirmwareUpdate picks the HEX text: non-empty FirmwareData wins over FirmwareFile. ReadHexFile
 * turns the text into a 0xFF-padded image with a checksum added. DeviceFirmwareUpdate then sends
 * this sequence: Start, an optional baudrate switch, an erase, the first Bootloader_BlockCount
 * pages, an EEPROM erase, a second erase, the remaining pages except the last one, and Finish.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;
using Status = galsaVex.PortDriver.PellaRa.Status;

[ModbusWriteCmd(ModBusCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.HCD)]
public class FirmwareUpdateData_Probe : FirmwareUpdateData, IObjectCustomWriter
{
    /// <summary>
    /// Sent as two bytes in the Start command; the derived classes set their own ID in their
    /// constructors.
    /// </summary>
    protected FirmwareID _UpdateFirmwareID;
    /// <summary>
    /// Set only by Write; every port, read and write call below goes through it.
    /// </summary>
    private IObjectCustomReadWriteFunctions _functions;

    public override string FirmwareFile { get; set; }
    public override byte[] FirmwareData { get; set; }

    public int FlashAdress_Checksum { get; set; }
    public int Flash_Blocksize { get; set; }
    /// <summary>
    /// 32 für ATMega88, 128 für Atmega2560
    /// </summary>
    public byte Flash_BlockCount { get; set; }
    public byte Bootloader_BlockCount { get; set; }
    public ProbeUpdateBaudrate FlashUpdateBaudrate { get; set; }

    /// <summary>
    /// The defaults give an image of 32 x 1024 = 32768 bytes with the checksum at bytes 31742 and
    /// 31743. Those bytes lie in page 30 (30720..31743), which is the last page the second write
    /// loop sends.
    /// </summary>
    public FirmwareUpdateData_Probe()
    {
        this.FlashAdress_Checksum = 31742;
        this.Flash_Blocksize = 1024;
        this.Flash_BlockCount = 32;
        this.Bootloader_BlockCount = 4;
        this.FlashUpdateBaudrate = ProbeUpdateBaudrate.Unchanged;
        this._UpdateFirmwareID = FirmwareID.HCD;
    }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        // Stored before the update starts, because the helpers below read _functions rather than
        // taking it as a parameter.
        _functions = functions;          
        return await DoFirmwareUpdate(this.FirmwareFile);
    }

    private async Task<Status> DoFirmwareUpdate(string fileName)
    {
        // In-memory data takes precedence and is decoded as UTF-8 HEX text, whatever FirmwareFile
        // holds.
        if (this.FirmwareData != null && this.FirmwareData.Length > 0)
        {
            return await DeviceFirmwareUpdate(System.Text.Encoding.UTF8.GetString(this.FirmwareData, 0, this.FirmwareData.Length));
        }

        if (!OSImpl.File.Exists(fileName))
            return Status.ParameterError;

        // The extension check is case-insensitive because of ToLower. Any extension other than
        // .hex, like a missing file, gives ParameterError.
        if (Path.GetExtension(fileName).ToLower().Equals(".hex"))
        {
            string hexData = OSImpl.File.ReadAllText(fileName);
            return await DeviceFirmwareUpdate(hexData);
        }

        return Status.ParameterError;
    }

    private async Task<Status> DeviceFirmwareUpdate(string firmwareData)
    {
        // Starts at 0 so that finally closes the port only when OpenPort returned a positive
        // handle.
        int hnd = 0;
        try
        {
            // Null means the HEX text had no end-of-file record or failed to parse.
            byte[] fwData = ReadHexFile(firmwareData);
            if (fwData == null)
                return Status.ParameterError;

            // The image is always Flash_Blocksize * Flash_BlockCount bytes long, so with the
            // defaults this is 32768 / 1024 = 32.
            int maxBlockCount = (int)Math.Ceiling(fwData.Length / (double)this.Flash_Blocksize);
            
            int blockCount = 0;
            hnd = await _functions.OpenPort(10);
            // A handle of 0 or less skips the whole update and falls through to RX_TIMEOUT.
            if (hnd > 0)
            {
                // The port string is the device baudrate followed by ",n,8,1".
                _functions.ConfigurePort(hnd, _functions.DeviceBaudrate + ",n,8,1");

                //on Start: boot firmware part prepare        
                byte[] pars = new byte[3] {
                    (byte)FirmwareUpdateCommand.Start, (byte)0, (byte)0};
                // The firmware ID is written as a ushort in BitConverter's machine byte order into
                // bytes 1 and 2 of the Start message.
                Byte[] WriteData = BitConverter.GetBytes((ushort)_UpdateFirmwareID);
                Array.Copy(WriteData, 0, pars, 1, 2);

                // The Start answer is not checked; tuple is overwritten or checked only after
                // later commands.
                var tuple = await ReadWriteMessageFwUpd(hnd, pars, 4000);
                if (this.FlashUpdateBaudrate > ProbeUpdateBaudrate.Unchanged)
                {
                    //Den Geschwindigkeitswechsel ist im HexFormat nicht speicherbar!
                    pars = new byte[2] {
                        (byte)FirmwareUpdateCommand.BaudrateSetProbe, (byte)this.FlashUpdateBaudrate};

                    tuple = await ReadWriteMessageFwUpd(hnd, pars, 4000);
                    if (tuple.Item1 != Status.NO_ERROR)
                    {
                        return tuple.Item1;
                    }

                    // The list is indexed by the enum's integer value, so its order must match
                    // ProbeUpdateBaudrate. Only the baud number is passed here, without the
                    // ",n,8,1" suffix used above.
                    int[] baudrateList = { -1, 19200, 29000, 38500, 57100, 76900, 117600, 222200, 500000 };
                    _functions.ConfigurePort(hnd, baudrateList[(int)this.FlashUpdateBaudrate].ToString());
                }

                //loader muß erkannt werden
                pars = new byte[3] {
                    (byte)FirmwareUpdateCommand.PageErase,
                    Convert.ToByte(this.Bootloader_BlockCount),
                    Convert.ToByte((this.Flash_BlockCount - 1))};
                // With the defaults this erases pages 4 to 31, the range the boot part is about to
                // be written into.
                tuple = await ReadWriteMessageFwUpd(hnd, pars, 8000);
                if (tuple.Item1 != Status.NO_ERROR)
                {
                    return tuple.Item1;
                }

                //*****************************************************************************************
                //Boot-Firmware schreiben
                for (int pageIndex = 0; pageIndex < this.Bootloader_BlockCount; pageIndex++)
                {
                    //bis zu 2mal wenn die "Null-Seiten" oder "Leer-Seiten" übersprungen werden
                    int retryCount = 0;
                    // An all-0xFF page makes MakeWriteArray return null, so nothing is sent and
                    // tuple keeps the last successful result, which ends the loop. A failed send
                    // is retried after 50 ms and gives up after three failures.
                    do
                    {
                        // The offset Bootloader_BlockCount shifts the target address. With the
                        // defaults, image page 0 goes to address 0 + 4 * 1024 = 4096.
                        pars = MakeWriteArray(fwData, pageIndex, Bootloader_BlockCount, (byte)1);
                        if (pars != null)
                        {
                            tuple = await ReadWriteMessageFwUpd(hnd, pars, 2000);
                            if (tuple.Item1 != Status.NO_ERROR)
                            {
                                await Task.Delay(50);
                                retryCount++;
                                if (retryCount >= 3)
                                {
                                    //raus
                                    return tuple.Item1;
                                }
                            }
                        }
                    } while (tuple.Item1 != Status.NO_ERROR);
                    
                    // Counted for skipped blank pages too, so progress advances once per page.
                    blockCount++;
                    UpdateProgress(blockCount, maxBlockCount);
                }

                //Eeprom löschen
                pars = new byte[1] {
                    (byte)FirmwareUpdateCommand.FlashEepromErase};
                tuple = await ReadWriteMessageFwUpd(hnd, pars, 8000);
                // The 100 ms pause comes before the status check, so it also happens when the
                // erase failed.
                await Task.Delay(100);
                if (tuple.Item1 != Status.NO_ERROR)
                {
                    return tuple.Item1;
                }

                //Jetzt den Rest schreiben (außer die letzte Page)
                pars = new byte[3] {
                    (byte)FirmwareUpdateCommand.PageErase,
                    Convert.ToByte(this.Bootloader_BlockCount),
                    Convert.ToByte(this.Bootloader_BlockCount + this.Bootloader_BlockCount - 1)};
                // With the defaults this erases pages 4 to 7, the same range the first loop wrote
                // to, before image pages 4 to 30 are written at their own addresses.
                tuple = await ReadWriteMessageFwUpd(hnd, pars, 8000);
                if (tuple.Item1 != Status.NO_ERROR)
                {
                    return tuple.Item1;
                }

                // The bound Flash_BlockCount - 1 leaves out the last page; with the defaults pages
                // 4 to 30 are written.
                for (int pageIndex = this.Bootloader_BlockCount; pageIndex < this.Flash_BlockCount - 1; pageIndex++)
                {
                    //bis zu 2mal wenn die "Null-Seiten" oder "Leer-Seiten" übersprungen werden
                    int retryCount = 0;
                    do
                    {
                        // Offset 0 makes the target address equal to the image address.
                        pars = MakeWriteArray(fwData, pageIndex, (byte)0, 1);
                        if (pars != null)
                        {
                            tuple = await ReadWriteMessageFwUpd(hnd, pars, 2000);
                            if (tuple.Item1 != Status.NO_ERROR)
                            {
                                await Task.Delay(50);
                                retryCount++;
                                if (retryCount >= 3)
                                {
                                    //raus
                                    return tuple.Item1;
                                }
                            }
                        }
                    } while (tuple.Item1 != Status.NO_ERROR);
                    blockCount++;
                    UpdateProgress(blockCount, maxBlockCount);
                }

                //update beenden! und reset
                //modus ohne Prüfsumme entsprechend: ende ohne BootReset
                //endemodus mit Prüfsumme und BootReset in 2-Step Programmierung
                pars = new byte[1] { (byte)FirmwareUpdateCommand.Finish };
                // The Finish command gets only 800 ms, and a failure is retried once below.
                tuple =
                    await ReadWriteMessageFwUpd(hnd, pars, 800);


                //bei Fehler: noch ein Versuch: Device ist bereits in Main Application
                if (tuple.Item1 != Status.NO_ERROR)
                {
                    tuple = await ReadWriteMessageFwUpd(hnd, pars, 800);
                }

                // Forces the progress to 100 %, because the loops count only Flash_BlockCount - 1
                // of maxBlockCount pages.
                UpdateProgress(maxBlockCount, maxBlockCount);

                return tuple.Item1;
            }
        }
        catch
        {
        }
        finally
        {
            if (hnd > 0)
            {
                await _functions.ClosePort(hnd);
            }
        }

        // Reached when the port could not be opened or an exception was swallowed above.
        return Status.RX_TIMEOUT;
    }


    /// <summary>
    ///  --> liest Datei direkt ein, prüft auf Gültigkeit und 
    ///     speichert alle Daten ab!! (keine Prüfsumme enthalten!!)
    /// </summary>    
    private byte[] ReadHexFile(string firmwareData)
    {
        try
        {
            bool hasEndOfRecord = false;
            int upperAddress = 0;
            // The image covers the whole flash area, so an address outside it throws and makes the
            // method return null.
            byte[] fwData = new byte[Flash_Blocksize * Flash_BlockCount];
            using (StringReader sr = new StringReader(firmwareData))
            {
                for (int i = 0; i < fwData.Length; i++)
                {
                    // Pre-filling with 0xFF lets MakeWriteArray treat bytes the file never sets as
                    // blank.
                    fwData[i] = 0xFF;
                }

                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // Parsing stops at the first line that does not start with ':' or is shorter
                    // than 11 characters, and without an EOF record the result is null. An empty
                    // line throws on line[0], which also ends in null. The record checksums are
                    // not verified.
                    if ((line[0] != ':') || (line.Length < 11))
                        break;

                    //Type =01 -> EndOfFile
                    if (line.Substring(7, 2) == "01")
                    {
                        hasEndOfRecord = true;
                        break;
                    }

                    //Type =00 -> Data
                    //Type =04 -> Ext Linear Address
                    if (line.Substring(7, 2) == "04")
                    {
                        // A type 04 record supplies the upper 16 address bits, applied to all
                        // later data records.
                        upperAddress = Convert.ToInt32(line.Substring(9, 4), 16) << 16;
                    }
                    else if (line.Substring(7, 2) == "00")
                    {
                        //Adresse
                        int address = Convert.ToInt32(Convert.ToInt32(upperAddress + Convert.ToInt32(line.Substring(3, 4), 16)).ToString(), 10);
                        // The target address is upperAddress plus the record's 16-bit offset
                        // (characters 3 to 6); its decimal ToString/parse round trip leaves the
                        // value unchanged. The byte count comes from characters 1 and 2, and the
                        // data starts at character 9.
                        int length = Convert.ToInt32(line.Substring(1, 2), 16);
                        for (int i = 0; i < length; i++)
                        {
                            int data = Convert.ToInt32(line.Substring((i * 2) + 9, 2), 16);
                            fwData[address] = Convert.ToByte(data);
                            address++;
                        }
                    }
                }
                if (hasEndOfRecord)
                {
                    /// die Firmware wird über die 4er-Serie verglichen. ES wird aber nur im PAge-Wrie die WIndows beschrieben
                    /// die Prüfsumme muß daher an der gleichen Stelle liegen wie bei ersterer, die zweite, beim SEiten schreiben ignorierte Prüfsummme
                    ushort chksum = 0;
                    // The checksum sums every image byte before FlashAdress_Checksum into a
                    // ushort, which wraps at 65536.
                    for (int i = 0; i < this.FlashAdress_Checksum; i++)
                        chksum += fwData[i];

                    // Reduces the sum modulo 65535, so a wrapped sum of 65535 becomes 0.
                    chksum = Convert.ToUInt16(chksum % 0xFFFF);      //= 65535
                    // The checksum is stored high byte first, overwriting whatever the HEX file
                    // put at these two positions.
                    fwData[this.FlashAdress_Checksum] = Convert.ToByte(chksum / 0x100);
                    fwData[this.FlashAdress_Checksum + 1] = Convert.ToByte(chksum % 0x100);
                    return fwData;
                }

                return null;
            }
        }
        catch (Exception )
        {
            return null;
        }
    }

    /// <summary>
    /// Sends one firmware-update frame and waits up to timeout for the answer; the tuple carries
    /// the status and the answer bytes.
    /// </summary>
    private async Task<Tuple<Status, byte[]>> ReadWriteMessageFwUpd(int handle, byte[] data, int timeout)
    {
        await _functions.WriteProtocolMessage(handle, (byte)ModBusCommand.FirmwareUpdate, data);
        return await _functions.ReadProtocolMessage(handle, (byte)ModBusCommand.FirmwareUpdate, timeout);

    }

    /// <summary>
    /// Builds one PageWrite message covering blockCount pages starting at blockIndex, or returns
    /// null when every byte is 0xFF. An exception, such as an index past the image, also gives
    /// null, which the callers treat like a blank page.
    /// </summary>
    private  byte[] MakeWriteArray(byte[] fwData, int blockIndex,byte blockOffset, int blockCount)
    {
        List<byte> lret = new List<byte>();
        try
        {
            int target = 0;
            int fwAdr = blockIndex * Flash_Blocksize;
            // Convert.ToUInt16 throws past 65535 bytes, which ends in the null return.
            ushort length = Convert.ToUInt16(blockCount * Flash_Blocksize);

            //Die Pagesize mit FF (nicht belegt) zählen
            for (int i = fwAdr; i < fwAdr + length; i++)
            {
                if (fwData[i] == 0xFF)
                    target++;
            }

            //wenn die gesamte Page feie ist -Page nicht schreiben!
            if (target == length)
                return null;


            // The layout is: command byte, a 4-byte int target address (fwAdr + blockOffset *
            // Flash_Blocksize), a 2-byte length, then the data. Example: blockIndex 1 with offset
            // 4 gives address 1024 + 4096 = 5120, and 1 + 4 + 2 + 1024 = 1031 bytes in all.
            lret.Add((byte)FirmwareUpdateCommand.PageWrite);
            
            //Adresse an die Soll- / Hex-Datei-Zieladresse angepasst
            lret.AddRange(BitConverter.GetBytes(fwAdr + blockOffset * Flash_Blocksize));
            
            //Länge
            lret.AddRange(BitConverter.GetBytes(length));

            //Daten einpacken
            for (int i = fwAdr; i < fwAdr + length; i++)
            {
                lret.Add(fwData[i]);
            }
            return lret.ToArray();
        }
        catch
        {
        }
        return null;
    }
}

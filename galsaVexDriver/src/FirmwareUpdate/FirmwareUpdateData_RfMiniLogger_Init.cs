/*
 * Defines the RF update start payload for RfMiniLogger and converts its Intel HEX firmware into
 * the byte image sent to the sensor. ReadHexFile lays the records out contiguously with 0xFF gaps.
 * The converter then cuts a fixed address window out of that image and appends a 14-bit word
 * checksum from CalcCheckSum.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

[RfWriteCommand(RfCommand.FirmwareUpdate)]
[FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
public class FirmwareUpdateData_RfMiniLogger_Init : FirmwareUpdateData_Rf_Init
{
    public override FirmwareID FirmwareId { get => FirmwareID.RfMiniLogger; }

    public static byte[] ConvertMiniLoggerFwFile(string fileName)
    {
        return ConvertMiniLoggerFwFromFileContentString(OSImpl.File.ReadAllText(fileName));
    }

    public static byte[] ConvertMiniLoggerFwFromFileContentString(string fileContent)
    {
        // A missing end-of-file record throws here instead of returning null.
        byte[] fwdatOld = ReadHexFile(fileContent) ?? throw new InvalidDataException("Hex file contains no end-of-file record.");
        //FW-Start ist immer bei Adresse 0x600 = 1536
        int fwDataOffsetStart = 1536;
        //unterste Adresse für Prüfsumme: 16382
        int fwDataOffsetEnd = 16382;

        // Both offsets are doubled into byte indices, treating them as 16-bit word addresses. The
        // window runs from byte 3072 to byte 32765 inclusive: length = 32765 - 3072 + 1 = 29694.
        int startIndex = fwDataOffsetStart * 2;
        int length = ((fwDataOffsetEnd * 2) + 1) - startIndex + 1;

        //Alter Sensor hat bis zum ende 0xFF in der Datei - jetzt abgeschnitten.
        //Testen ob letztes Byte ein FF ist -> sonst addr + 1
        length = Math.Min(fwdatOld.Length - startIndex, length);

        //Hiermit werden auch die FF am ende der Datei abgeschitten!
        byte[] fwdat = new byte[length];
        // When the image is shorter than 3072 bytes the clipped length is negative, so the new
        // byte[length] above already throws.
        Array.Copy(fwdatOld, startIndex, fwdat, 0, length);

        //Prüfsumme auf die Firmware im Sensor berechnen.
        byte[] chksum = BitConverter.GetBytes(CalcCheckSum(fwdat));
        

        using MemoryStream ms = new();
        ms.Write(fwdat, 0, fwdat.Length);
        //Prüfsumme wird im Sensor nach den normalen Flash-Daten geschrieben
        ms.Write(chksum, 0, chksum.Length);
        
        return ms.ToArray();
    }

    private static byte[]? ReadHexFile(string firmwareData)
    {
        using MemoryStream ms = new();
        // Empty lines are dropped. Only lines that start with ':' and have an even number of hex
        // characters after it are parsed; all others are skipped silently.
        string[] hexLines = firmwareData.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        uint upperAdd = 0x0;

        foreach (string zeile in hexLines)
        {
            if (zeile.StartsWith(":") && ((zeile.Length - 1) % 2 == 0))
            {
                ushort length = Convert.ToUInt16(zeile.Substring(1, 2), 16);
                ushort offset = Convert.ToUInt16(zeile.Substring(3, 4), 16);
                byte type = Convert.ToByte(zeile.Substring(7, 2), 16);

                //Adressbereich auf uint32 erweitern - kein zurück in 16Bit...
                if (type == 0x4)
                {
                    upperAdd = (Convert.ToUInt32(zeile.Substring(9, 4), 16)) << 16;
                    // Padding only grows the stream, and data is always written at its current
                    // end, so records are placed correctly only when their addresses ascend.
                    while (ms.Length < upperAdd)
                    {
                        ms.WriteByte(0xFF);
                    }
                }
                else if (type == 0x0)
                {
                    uint posi = upperAdd + (uint)offset;

                    while (ms.Length < posi)
                    {
                        ms.WriteByte(0xFF);
                    }

                    //Nur als Byte - Bytearray bauen und in stream schreiben
                    byte[] zeichen = HexStringToByteArray(zeile.Substring(9, length * 2));
                    ms.Write(zeichen, 0, zeichen.Length);                    
                }
                else if (type == 0x1)   //EOF
                {
                    // Any records after the EOF record are ignored.
                    return ms.ToArray();
                }
            }
        }
        return null;
    }

    private static byte[] HexStringToByteArray(string data)
    {
        using MemoryStream ms = new();
        // An odd trailing character is dropped by the integer division.
        for (int i = 0; i < (data.Length) / 2; i++)
        {
            byte b = Convert.ToByte(data.Substring(i * 2, 2), 16);
            ms.WriteByte(b);
        }
        return ms.ToArray();
    }

   
    /// <summary>
    /// Adds the buffer as ushorts in BitConverter byte order. Each value is capped at 0x3FFF and
    /// the result is reduced modulo 0x4000. Example: 0x3FFF + 0x0002 = 0x4001, which reduces to 1;
    /// a 0xFFFF word counts as 0x3FFF. An odd final byte is not included.
    /// </summary>
    private static ushort CalcCheckSum(byte[] writeData)
    {
        ushort cri = 0;
        for (int i = 0; i < (writeData.Length / 2); i++)
        {
            ushort address = BitConverter.ToUInt16(writeData, (i * 2));

            if (address > 0x3FFF)
                address = 0x3FFF;
            cri = (ushort)(cri + address);
        }
        cri = (ushort)(cri % 0x4000);

        return (cri);
    }
}

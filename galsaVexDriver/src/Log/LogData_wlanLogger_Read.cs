/*
 * Performs one read step of the Wlan log download with sub-command 0x02. It splits the answer into
 * raw pages: a status byte, a ushort page count, the format byte of the first page, then pageCount
 * pages of fixed length.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Log;

[AddTimeout(5000)]
[ModbusReadCmd(ModBusCommand.ReadLogData)]
public class LogData_wlanLogger_Read : ISerializeReadParameter, IDeserializeReadAnswer
{
    public LogDataReadStatus Status { get; set; }
    public List<LogDataPage>? PageData { get; set; }

    public byte[] SerializeReadParameter()
    {
        using var strm = new MemoryStream();
        // The single byte 0x02 asks for the next block; the init step uses 0x01.
        strm.WriteByte(0x02);
        return strm.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        PageData = new List<LogDataPage>();

        using var strm = new MemoryStream(data);
        Status = (LogDataReadStatus)strm.ReadBYTE();
        var pageCount = strm.ReadUShort();
        var firstPageFormat = strm.ReadBYTE(); // Format Byte der ersten Seite, wir nehmen an, dass alle Seiten das gleiche Format haben
        // Every page is read with the length of the first page's format and tagged with that same
        // format.
        var lenByte = LogDataParser.FindPageLength(firstPageFormat);

        for (var i = 0; i < pageCount; i++)
        {
            // Each page is a separate slice of lenByte bytes read in sequence, so a wrong length
            // shifts every later page.
            var page = strm.ReadByteArray(lenByte);

            PageData.Add(new LogDataPage
            {
                FormatId = firstPageFormat,
                PageData = page
            });
        }
    }
}

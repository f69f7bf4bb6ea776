/*
 * Requests the RfLogger log over RF by sending the From/To range. The answer is cut into format 5
 * pages, and the parsed entries pass through LogDataParser.CheckIntervallAddHoles before they are
 * stored in Data.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log;

/// <summary>
/// RfLogger data implementation
/// </summary>
[RfReadCommand(RfCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
public class LogData_RfLogger : LogData, ISerializeReadParameter, IDeserializeReadAnswer
{
    public LogData_RfLogger()
    {
        From = DateTime.UtcNow.Date;
        To = DateTime.UtcNow.AddMinutes(5);
    }

    public byte[] SerializeReadParameter()
    {
        using var strm = new MemoryStream();
        strm.Write(From);
        strm.Write(To);
        return strm.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        Data.Clear();

        // The first byte names the page format; any other format leaves Data empty.
        if (data[0] != 5)
            return;

        var allEnts = new List<LogDataEntry>();

        var pageLength = LogDataParser.PAGESIZE_FORMAT5;
        // Pages follow the format byte, and bytes short of a full page are ignored: 1 + 2.5 page
        // lengths gives two pages.
        for (var i = 0; i < (data.Length - 1) / pageLength; i++)
        {
            var page = new byte[pageLength];
            Array.Copy(data, 1 + i * pageLength, page, 0, page.Length);
            var pageEnts = LogDataParser.ParseFormat5Page(page);
            allEnts.AddRange(pageEnts);
        }

        var result = LogDataParser.CheckIntervallAddHoles(allEnts);
        Data.AddRange(result);
    }
}

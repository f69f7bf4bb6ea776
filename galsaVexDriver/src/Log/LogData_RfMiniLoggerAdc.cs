/*
 * Sends From and To as the RF log read parameter for the RfMiniLoggerAdc. It parses the answer as
 * a run of format 10 pages and stores the entries in Data after
 * LogDataParser.CheckIntervallAddHoles has processed them.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log;

[RfReadCommand(RfCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
public class LogData_RfMiniLoggerAdc : LogData, ISerializeReadParameter, IDeserializeReadAnswer
{
    public LogData_RfMiniLoggerAdc()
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

        // The answer must start with format byte 10, otherwise Data stays empty.
        if (data[0] != 10)
            return;

        var allEnts = new List<LogDataEntry>();

        var pageLength = LogDataParser.PAGESIZE_FORMAT10;
        // The count of whole pages is (length - 1) / PAGESIZE_FORMAT10; remaining bytes are not
        // parsed.
        for (var i = 0; i < (data.Length - 1) / pageLength; i++)
        {
            var page = new byte[pageLength];
            Array.Copy(data, 1 + i * pageLength, page, 0, page.Length);
            var pageEnts = LogDataParser.ParseFormat10Page(page);
            allEnts.AddRange(pageEnts);
        }

        var result = LogDataParser.CheckIntervallAddHoles(allEnts);
        Data.AddRange(result);
    }
}

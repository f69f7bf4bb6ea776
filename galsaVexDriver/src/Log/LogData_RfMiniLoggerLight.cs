/*
 * Sends the From/To range for the RfMiniLoggerLight RF log read. The answer's first byte selects
 * between two page layouts, format 9 or format 12. Each is cut into its own fixed page size,
 * parsed with the matching LogDataParser function and passed through CheckIntervallAddHoles into
 * Data.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log;

[RfReadCommand(RfCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
public class LogData_RfMiniLoggerLight : LogData, ISerializeReadParameter, IDeserializeReadAnswer
{
    public LogData_RfMiniLoggerLight()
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

        // Any format other than 9 or 12 matches no case, so Data stays empty.
        switch (data[0])
        {
            case 9:
                {
                    var allEnts = new List<LogDataEntry>();
                    var pageLength = LogDataParser.PAGESIZE_FORMAT9;
                    // Whole format 9 pages are taken after the format byte; a partial tail is
                    // ignored.
                    for (var i = 0; i < (data.Length - 1) / pageLength; i++)
                    {
                        var page = new byte[pageLength];
                        Array.Copy(data, 1 + i * pageLength, page, 0, page.Length);
                        var pageEnts = LogDataParser.ParseFormat9Page(page);
                        allEnts.AddRange(pageEnts);
                    }

                    var result = LogDataParser.CheckIntervallAddHoles(allEnts);
                    Data.AddRange(result);
                }
                break;

            case 12:
                {
                    var allEnts = new List<LogDataEntry>();
                    var pageLength = LogDataParser.PAGESIZE_FORMAT12;
                    // Format 12 uses its own page size and parser, but the same page slicing and
                    // CheckIntervallAddHoles step.
                    for (var i = 0; i < (data.Length - 1) / pageLength; i++)
                    {
                        var page = new byte[pageLength];
                        Array.Copy(data, 1 + i * pageLength, page, 0, page.Length);
                        var pageEnts = LogDataParser.ParseFormat12Page(page);
                        allEnts.AddRange(pageEnts);
                    }

                    var result = LogDataParser.CheckIntervallAddHoles(allEnts);
                    Data.AddRange(result);
                }
                break;
        }
    }
}

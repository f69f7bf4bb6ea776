/*
 * Sends the From/To range for the RfMiniLoggerDi RF log read and parses the whole answer as a
 * single format 4 block.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log;

[RfReadCommand(RfCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
public class LogData_RfMiniLoggerDi : LogData, ISerializeReadParameter, IDeserializeReadAnswer
{
    public LogData_RfMiniLoggerDi()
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

        if (data[0] != 4)
            return;

        // The whole answer after the format byte becomes one page, with no page splitting and no
        // CheckIntervallAddHoles step.
        var page = new byte[data.Length - 1];
        Array.Copy(data, 1, page, 0, page.Length);
        var result = LogDataParser.ParseFormat4Page(page);
        Data.AddRange(result);
    }
}

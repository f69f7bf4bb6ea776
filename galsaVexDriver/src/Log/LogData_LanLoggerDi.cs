/*
 * Reads the LanLogger DI log over Modbus as a two-step exchange. An init request carries the
 * From/To range, then read requests repeat while each answer reports Ok, and the raw pages are
 * collected. Only when the loop ends without error is every collected page parsed as format 8 and
 * appended to Data. Transport failures are returned as they are, an Error answer becomes
 * ParameterError, and any exception becomes SwException.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using PellaRa = galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.Log;

/// <summary>
/// LanLogger data implementation
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
public class LogData_LanLoggerDi : LogData, IObjectCustomReader
{
    /// <summary>
    /// The default range runs from midnight UTC today to five minutes past now; at 14:00 UTC it
    /// covers 00:00 to 14:05.
    /// </summary>
    public LogData_LanLoggerDi()
    {
        From = DateTime.UtcNow.Date;
        To = DateTime.UtcNow.AddMinutes(5);
    }

    public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
    {
        Data.Clear();

        try
        {
            var c = new LogData_LanLogger_Init { From = From, To = To };
            var status = await functions.Read(c);
            if (status != PellaRa.Status.NO_ERROR)
                return status;

            if (c.Status == LogDataReadStatus.Ok)
            {
                var l = new List<byte[]>();
                var r = new LogData_LanLogger_Read();

                do
                {
                    status = await functions.Read(r);
                    // The page from the last answer, which is neither Ok nor Error, is still kept;
                    // a page from an Error answer is dropped.
                    if (status == PellaRa.Status.NO_ERROR && r.Status != LogDataReadStatus.Error)
                        l.Add(r.PageData);
                }
                while (status == PellaRa.Status.NO_ERROR && r.Status == LogDataReadStatus.Ok);

                if (status == PellaRa.Status.NO_ERROR && r.Status == LogDataReadStatus.Error)
                    status = PellaRa.Status.ParameterError;

                if (status == PellaRa.Status.NO_ERROR)
                {
                    var allEnts = new List<LogDataEntry>();
                    foreach (var item in l)
                    {
                        var pageEnts = LogDataParser.ParseFormat8Page(item);
                        allEnts.AddRange(pageEnts);
                    }

                    Data.AddRange(allEnts);

                    status = PellaRa.Status.NO_ERROR;
                }
                else
                    return status;
            }
            else
            {
                // A zero init status counts as nothing to read, so the call returns success with
                // Data left empty.
                if ((byte)c.Status == 0)
                    return PellaRa.Status.NO_ERROR;

                return PellaRa.Status.ParameterError;
            }

            return PellaRa.Status.NO_ERROR;
        }
        catch
        {
            return PellaRa.Status.SwException;
        }
    }
}

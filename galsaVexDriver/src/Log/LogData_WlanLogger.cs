/*
 * Downloads the Wifi logger log over Modbus. An init request sends the From/To range, then read
 * requests repeat while the device answers Ok. Each answer's pages are parsed at once, and after
 * each answer a progress percentage is raised. Entries reach Data only after the loop ends without
 * error, and then pass through LogDataParser.CheckIntervallAddHoles. Transport errors are returned
 * unchanged, an Error answer becomes ParameterError, a zero init status returns success with no
 * data, and any exception becomes SwException.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;
using PellaRa = galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.Log;

[ModbusReadCmd(ModBusCommand.ReadLogData)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class LogData_WlanLogger : LogData, IObjectCustomReader, ICommunicationProgress
{
    /// <summary>
    /// The default range runs from midnight UTC today to five minutes past now.
    /// </summary>
    public LogData_WlanLogger()
    {
        From = DateTime.UtcNow.Date;
        To = DateTime.UtcNow.AddMinutes(5);
    }

    public event EventHandler<ProgressEventArgs>? ProgressEvent;
    /// <summary>
    /// Lädt die Loggerdaten komplett aus dem WlanLogger
    /// </summary>
    public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
    {
        Data.Clear();

        try
        {
            var c = new LogData_WlLanLogger_Init { From = From, To = To };
            var status = await functions.Read(c);
            if (status != PellaRa.Status.NO_ERROR)
                return status;

            if (c.Status == LogDataReadStatus.Ok)
            {
                // The total span is fixed from the first answer that contains entries and stays
                // the base for every later progress report.
                double? totalDurationMinutes = null;

                var allEnts = new List<LogDataEntry>();
                var r = new LogData_wlanLogger_Read();

                // This is To clamped to the current UTC time, so a future end doesn't inflate the
                // span.
                DateTime? readToAdjusted = null;

                do
                {
                    status = await functions.Read(r);
                    if (status == PellaRa.Status.NO_ERROR && r.Status != LogDataReadStatus.Error)
                    {
                        foreach (var item in r.PageData)
                        {
                            allEnts.AddRange(item.Parse());
                        }
                        if (!totalDurationMinutes.HasValue && allEnts.Any())
                        {
                            readToAdjusted = To;

                            if (readToAdjusted > DateTime.UtcNow)
                            {
                                readToAdjusted = DateTime.UtcNow;
                            }

                            // Gesamtdauer des zu lesenden Bereichs in Minuten
                            totalDurationMinutes = (readToAdjusted!.Value - allEnts[0].Timestamp).TotalMinutes;
                            // Fehlerschutz, wenn Gesamtdauer zu klein ist $1495
                            if (totalDurationMinutes < 1)
                            {
                                // 1 Minute ist der kleinste sinvolle Logger Intervall
                                totalDurationMinutes = 1;
                            }
                        }

                        if (totalDurationMinutes.HasValue)
                        {
                            try
                            {
                                // This is really the time covered so far, the last minus the first
                                // entry timestamp. With now 12:00, first entry 08:00 (total 240)
                                // and last entry 09:00, it gives 240 - 180 = 60 minutes.
                                var remainingDurationMinutes = totalDurationMinutes.Value - (readToAdjusted!.Value - allEnts.Last().Timestamp).TotalMinutes;

                                // Continuing the example, 60 / 240 * 100 reports 25 out of 100.
                                var percentCompleted = Convert.ToInt32(remainingDurationMinutes / totalDurationMinutes * 100);

                                ProgressEvent?.Invoke(this, new ProgressEventArgs(percentCompleted, 100));
                            }
                            catch
                            {
                                // Ignore exceptions in progress calculation
                            }
                        }
                    }
                }
                while (status == PellaRa.Status.NO_ERROR && r.Status == LogDataReadStatus.Ok);

                // A final Error answer turns an otherwise successful transfer into ParameterError,
                // and the collected entries are discarded.
                if (status == PellaRa.Status.NO_ERROR && r.Status == LogDataReadStatus.Error)
                    status = PellaRa.Status.ParameterError;

                if (status == PellaRa.Status.NO_ERROR)
                {
                    var result = LogDataParser.CheckIntervallAddHoles(allEnts);
                    Data.AddRange(result);

                    status = PellaRa.Status.NO_ERROR;
                }
                else
                    return status;
            }
            else
            {
                // A zero init status means there is nothing to read, so the call succeeds with
                // Data empty; any other non-Ok status is a ParameterError.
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

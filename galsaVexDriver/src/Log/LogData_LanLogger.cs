/*
 * Reads the logged history from LAN logger firmwares in three steps. LogData_LanLogger.Read sends
 * an INIT request with its From/To window through LogData_LanLogger_Init. It then repeats a READ
 * request through one reused LogData_LanLogger_Read, collecting one page per answer. Finally it
 * parses all pages as format 5, adds hole markers and fills Data. Both helper classes use the same
 * Modbus command and differ only in the leading function byte (1 or 2) and in their timeout value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Log
{
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [ModbusReadCmd(ModBusCommand.ReadLogData)]
    public class LogData_LanLogger : LogData, IObjectCustomReader
	{
        /// <summary>
        /// The default window runs from UTC midnight today to five minutes ahead.
        /// </summary>
        public LogData_LanLogger()
        {
            From = DateTime.UtcNow.Date;
            To = DateTime.UtcNow.AddMinutes(5);
        }

        /// <summary>
        /// Protocol: INIT with the time window, then READ pages until the status stops being Ok,
        /// then parse every page as format 5.
        /// </summary>
        public async Task<PortDriver.PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            // Entries are added only just before the success return, so every other return leaves
            // Data empty.
            Data.Clear();

            try
            {
                // step1: init
                LogData_LanLogger_Init init = new LogData_LanLogger_Init();
                init.From = From;
                init.To = To;

                var status = await functions.Read(init);

                // init.Status is looked at only after the transport reports NO_ERROR.
                if (status == PortDriver.PellaRa.Status.NO_ERROR)
                {
                    if (init.Status == LogDataReadStatus.Ok)
                    {
                        List<byte[]> pages = new List<byte[]>();

                        // step2: read pages
                        LogData_LanLogger_Read pageread = new LogData_LanLogger_Read();

                        // The loop ends on a transport error or when the device's page status is
                        // no longer Ok.
                        do
                        {
                            // The same pageread object is reused, so after the loop its Status is
                            // the status of the last page read.
                            status = await functions.Read(pageread);

                            if (status == PortDriver.PellaRa.Status.NO_ERROR)
                            {
                                // A page is kept for any status except Error, so the page whose
                                // non-Ok status ends the loop is still added. For example, the
                                // statuses Ok, Ok and then a third non-Error status give three
                                // pages.
                                if (pageread.Status != LogDataReadStatus.Error)
                                {
                                    pages.Add(pageread.PageData);
                                }

                            }
                        } while (status == PortDriver.PellaRa.Status.NO_ERROR && pageread.Status == LogDataReadStatus.Ok);

                        // The transport succeeded but the device reported Error, so the call fails
                        // with ParameterError and the pages collected so far are dropped.
                        if (status == PortDriver.PellaRa.Status.NO_ERROR && pageread.Status == LogDataReadStatus.Error)
                            status = PortDriver.PellaRa.Status.ParameterError;

                        if (status == PortDriver.PellaRa.Status.NO_ERROR)
                        {
                            //step3: parse all
                            List<LogDataEntry> allEnts = new List<LogDataEntry>();

                            foreach (var pageData in pages)
                            {
                                // Each page is parsed as format 5. A page whose length is not
                                // PAGESIZE_FORMAT5 adds no entries.
                                var rangeitems = LogDataParser.ParseFormat5Page(pageData);
                                allEnts.AddRange(rangeitems);
                            }

                            // Holes are checked across the joined list, so a gap between the end
                            // of one page and the start of the next also gets markers.
                            List<LogDataEntry> tmpList = LogDataParser.CheckIntervallAddHoles(allEnts);

                            Data.AddRange(tmpList);

                            return PortDriver.PellaRa.Status.NO_ERROR;
                        }
                        else
                        {
                            return status;
                        }
                    }
                    else
                    {
                        // A status of 0 means there is nothing to read and counts as success with
                        // empty Data.
                        if (init.Status == 0)
                        {
                            return PortDriver.PellaRa.Status.NO_ERROR;
                        }

                        // Any non-Ok status other than 0 is reported as ParameterError.
                        return PortDriver.PellaRa.Status.ParameterError;
                    }
                }
                else
                {
                    return status;
                }

            }
            catch
            {
                // Any exception raised inside Read, parsing included, is reported as SwException,
                // and Data stays empty.
                return PortDriver.PellaRa.Status.SwException;
            }
        }
    }


    [ModbusReadCmd(ModBusCommand.ReadLogData)]
    [AddTimeout(10000)]
    public class LogData_LanLogger_Init : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public LogDataReadStatus Status { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream memstr = new MemoryStream())
            {
                // command function 1 = INIT
                memstr.WriteByte(1);

                // The window follows the function byte in the stream's DateTime encoding, From
                // first.
                memstr.Write(From);
                memstr.Write(To);

                return memstr.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Only the first answer byte is used.
            Status = (LogDataReadStatus) data[0];
        }
    }

    [ModbusReadCmd(ModBusCommand.ReadLogData)]
    [AddTimeout(5000)]
    public class LogData_LanLogger_Read : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public LogDataReadStatus Status { get; set; }

        public byte FormatId { get; set; }

        public byte[] PageData { get; set; }

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream memstr = new MemoryStream())
            {
                // command function 2 = READ
                memstr.WriteByte(2);

                return memstr.ToArray();
            }
        }

        /// <summary>
        /// The page is always read at format 5 size, whatever FormatId says.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream memstr = new MemoryStream(data))
            {
                // Answer layout: a status byte, a format byte, then the page bytes.
                Status = (LogDataReadStatus) memstr.ReadBYTE();
                FormatId = memstr.ReadBYTE();
                PageData = memstr.ReadByteArray(galsaVex.Driver.Log.LogDataParser.PAGESIZE_FORMAT5);
            }
        }
    }
}

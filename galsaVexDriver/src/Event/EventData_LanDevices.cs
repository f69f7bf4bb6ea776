using System.Collections.Generic;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Event
{
    using Status = galsaVex.PortDriver.PellaRa.Status;
    /// <summary>
    /// One reader shared by all the firmware IDs listed here. They all deliver their event log in
    /// the 14-byte entry format.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadEventData)]
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class EventData_LanDevices : EventData, IObjectCustomReader
    {
        /// <summary>
        /// Reads the content from a device and transforms the content of the read command.
        ///
        /// This process is running in the background.
        /// </summary>
        /// <param name="functions">Interface for customer device read and write operations
        /// to support direct register request and result transmission in non serialization
        /// way.</param>
        /// <returns>error code of operation</returns>
        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            // Events is cleared first, so an earlier result is never mixed in. On failure the list
            // can end up empty or only partly built.
            Events.Clear();

            try
            {
                // initiate read event log
                EventData_LanLogger_Init init = new EventData_LanLogger_Init();
                // The init command (sub-command 1) has to run before the page reads. Its status
                // decides whether there is anything to read.
                Status rs = await functions.Read(init);

                if (rs == Status.NO_ERROR)
                {
                    if (init.Status == LogDataReadStatus.Ok)
                    {
                        // process event log content
                        List<byte[]> pages = new List<byte[]>();

                        EventData_LanLogger_Read read = new EventData_LanLogger_Read();
                        // Pages are requested until the device stops reporting Ok. A final page
                        // sent with another non-Error status is still kept.
                        do
                        {
                            rs = await functions.Read(read);
                            // A transport failure ends the loop, as does a status other than Ok.
                            if ((rs == Status.NO_ERROR) && (read.Status != LogDataReadStatus.Error))
                            {
                                pages.Add(read.PageData);
                            }
                        }
                        while ((rs == Status.NO_ERROR) && (read.Status == LogDataReadStatus.Ok));

                        if ((rs == Status.NO_ERROR) && (read.Status == LogDataReadStatus.Error))
                            rs = Status.ParameterError;

                        // All pages are parsed only after the whole transfer succeeded, so a
                        // failed transfer adds no entries at all.
                        if (rs == Status.NO_ERROR)
                        {
                            foreach (byte[] page in pages)
                            {
                                var entries = EventDataParser.ParseLanLoggerFormatEventData(page);
                                Events.AddRange(entries);
                            }
                            return Status.NO_ERROR;
                        }
                        else
                        {
                            return rs;
                        }
                    }
                    else
                    {
                        // Status 0 means there is nothing to read, and that counts as success with
                        // an empty list. Any other status is treated as a parameter error.
                        if (init.Status == 0)
                        {
                            // no need to read
                            return Status.NO_ERROR;
                        }
                        else
                        {
                            return Status.ParameterError;
                        }
                    }
                }
                else
                {
                    return rs;
                }
            }
            catch
            {
                // Any exception, including one from parsing, comes back as SwException instead of
                // being thrown to the caller.
                return Status.SwException;
            }
        }
    }
}

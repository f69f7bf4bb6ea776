/*
 * Reads the device's status log for a time window page by page, decoding each record into a
 * StatusEntry in DeviceEvents. Read requests a page from FromTime to ToTime. While a page returns
 * in-window entries, it asks again starting one second after the last entry added. A page
 * containing a record later than To reports zero, which ends paging after that page's in-window
 * entries have been kept.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Event2;
using Status = galsaVex.PortDriver.PellaRa.Status;

[ClassNiceName("Device State Log")]
[ModbusReadCmd(Enums.ModBusCommand.ReadStatusLog)]
[FirmwareIdIdentify(Enums.FirmwareID.LanAdc)]
public class StateLog : ISerializeReadParameter, IObjectCustomReader
{
    public DateTime FromTime { get; set; }
    public DateTime ToTime { get; set; }

    public List<StatusEntry> DeviceEvents { get; private set; }

    public byte[] SerializeReadParameter()
    {
        using (var stream = new MemoryStream())
        {
            stream.Write(FromTime);
            stream.Write(ToTime);
            return stream.ToArray();
        }
    }

    public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
    {
        // A new list on each Read, so entries from an earlier call are dropped.
        DeviceEvents = new List<StatusEntry>();

        var para = new StatusEntry_PageRequest
        {
            From = FromTime,
            To = ToTime
        };



        var status = await functions.Read(para);
        if (status == Status.NO_ERROR)
        {
            var cnt = DeserializeReadAnswer(para);

            // cnt > 0 means at least one entry was added, so Last() has an element.
            while (cnt > 0)
            {
                var lastTime = DeviceEvents.Last().Timestamp;
                para.From = lastTime.AddSeconds(1);

                status = await functions.Read(para);
                if (status != Status.NO_ERROR)
                {
                    break;
                }

                cnt = DeserializeReadAnswer(para);
            }
        }

        return status;
    }

    public int DeserializeReadAnswer(StatusEntry_PageRequest data)
    {
        int validEvents = 0;

        using (var stream = new MemoryStream(data.PageData))
        {
            // Another record is decoded only while at least 10 bytes remain after the current
            // position.
            while (stream.Position < (stream.Length - 9))
            {
                var timestamp = stream.ReadUInt();

                // An all-ones timestamp consumes only its own bytes, and decoding resumes directly
                // after it.
                if (timestamp < 0xffffffff)
                {
                    var time = timestamp.FromUInt();
                    // The whole record is read, so one outside the window is skipped.
                    var entry = new StatusEntry();
                    entry.Timestamp = time;
                    entry.CommandType = (Enums.WebCommand)stream.ReadBYTE();
                    entry.MeasureStatus = stream.ReadBYTE();
                    entry.Synch = stream.ReadShort();
                    entry.Ping = stream.ReadShort();
                    if (time >= data.From && time <= data.To)
                    {
                        DeviceEvents.Add(entry);
                        validEvents++;
                    }
                    // Example: two in-window records and then one past To return 0, so Read stops
                    // with both entries kept. An in-window record after that counts up from 1
                    // again.
                    if (time > data.To)
                    {
                        validEvents = 0;
                    }
                }
            }
        }

        return validEvents;
    }
}


/// <summary>
/// One decoded status record, with fields in the order they appear in the page.
/// </summary>
public class StatusEntry
{
    public DateTime Timestamp { get; set; }

    public Enums.WebCommand CommandType { get; set; }

    public byte MeasureStatus { get; set; }

    public short Synch { get; set; }
    public short Ping { get; set; }


}



[ModbusReadCmd(Enums.ModBusCommand.ReadStatusLog)]
[AddTimeout(5000)]
public class StatusEntry_PageRequest : ISerializeReadParameter, IDeserializeReadAnswer
{
    public DateTime From { get; set; }
    public DateTime To { get; set; }

    public byte[] PageData { get; set; }

    public byte[] SerializeReadParameter()
    {
        using (var stream = new MemoryStream())
        {
            // From then To, the same order StateLog.SerializeReadParameter uses.
            stream.Write(From);
            stream.Write(To);
            return stream.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // The raw page is kept as is and decoded later by StateLog.DeserializeReadAnswer.
        PageData = data;
    }
}

/*
 * Reads the device's event log for a time window by paging. Each request carries a From and To
 * time, and each reply page is decoded into EventEntry objects appended to DeviceEvents. After a
 * page with at least one event inside the window, the next request starts one second after the
 * last event added. Paging ends when a page yields none or a read fails. Each record's type is
 * matched by reflection to a class marked with EventAttribute, whose Parse turns the parameter
 * bytes into text.
 */
using System.Reflection;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Event2;
using Status = galsaVex.PortDriver.PellaRa.Status;

[ClassNiceName("Device Audit Trail")]
[ModbusReadCmd(Enums.ModBusCommand.ReadEventLog)]
[FirmwareIdIdentify(Enums.FirmwareID.LanAdc)]
[FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
[FirmwareIdIdentify(Enums.FirmwareID.WifiLoggerHCD)]
public class EventData2 : ISerializeReadParameter, IObjectCustomReader
{
    /// <summary>
    /// The classes marked with EventAttribute; rebuilt on every page decode and searched by
    /// GetEventEntry.
    /// </summary>
    private List<TypeInfo> eventTypes;

    public DateTime FromTime { get; set; }
    public DateTime ToTime { get; set; }
    
    public List<EventEntry> DeviceEvents { get; private set; }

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
        // A new list on each Read, so events from an earlier call are dropped.
        DeviceEvents = new List<EventEntry>();

        var para = new EventData_PageRequest
        {
            From = FromTime,
            To = ToTime
        };



        var status = await functions.Read(para);
        if (status == Status.NO_ERROR)
        {
            var cnt = DeserializeReadAnswer(para);

            // cnt > 0 guarantees that DeviceEvents is not empty, so Last() always has an element.
            while (cnt > 0 && FromTime < ToTime)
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

    public int DeserializeReadAnswer(EventData_PageRequest data)
    {
        int validEvents = 0;
        eventTypes = GetEventClassTypes();

        using (var stream = new MemoryStream(data.PageData))
        {
            // Records keep being decoded while at least 8 bytes remain after the current position.
            while (stream.Position < (stream.Length - 7))
            {
                var timestamp = stream.ReadUInt();

                // An all-ones timestamp consumes only its own bytes, and decoding resumes directly
                // after it.
                if (timestamp < 0xffffffff)
                {
                    var time = timestamp.FromUInt();
                    // The whole record is read, so one outside the window is skipped.
                    var type = (Enums.EventType)stream.ReadUShort();
                    var paraL = stream.ReadBYTE();
                    var para = stream.ReadByteArray(paraL);
                    if (time >= data.From && time <= data.To)
                    {
                        var entry = GetEventEntry(type, para);
                        entry.Timestamp = time;
                        DeviceEvents.Add(entry);
                        validEvents++;
                    }
                }
            }
        }

        return validEvents;
    }

    private EventEntry GetEventEntry(Enums.EventType Type, byte[] para)
    {
        // The first type whose attribute names this event type is used. With no match,
        // Event_Unknown is created and still gets the bytes through Parse.
        var entryTye = eventTypes.Where(t => t.GetCustomAttribute<EventAttribute>().EventType == Type).FirstOrDefault();

        EventEntry entry;

        if (entryTye != null)
        {
            entry = (EventEntry)Activator.CreateInstance(entryTye.AsType());
        }
        else
        {
            entry = new Event_Unknown();

        }

        entry.Parse(para);

        return entry;
    }

    private List<TypeInfo> GetEventClassTypes()
    {
        // Only the assembly that defines wBaseDevice is searched.
        return typeof(wBaseDevice).GetTypeInfo().Assembly.DefinedTypes.Where(t => t.GetCustomAttributes<EventAttribute>().Any()).ToList();
    }
}

[ModbusReadCmd(Enums.ModBusCommand.ReadEventLog)]
[AddTimeout(5000)]
public class EventData_PageRequest : ISerializeReadParameter, IDeserializeReadAnswer
{
    public DateTime From { get; set; }
    public DateTime To { get; set; }

    public byte[] PageData { get; set; }

    public byte[] SerializeReadParameter()
    {
        using (var stream = new MemoryStream())
        {
            // From then To, the same order EventData2.SerializeReadParameter uses.
            stream.Write(From);
            stream.Write(To);
            return stream.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        PageData = data;
    }
}

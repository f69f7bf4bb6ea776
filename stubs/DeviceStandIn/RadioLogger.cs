// Stand-in for a radio logger in reach of the Amber module stand-in, written from the radio data
// classes and the controllers: it sends init requests, measurements and sync requests when the
// test says so, takes the gateway's sync, init and commands, answers commands in parts
// "[command | 0x80][part number, 0x80 on the last]..." from its memory, and pulls a firmware
// update part by part once the gateway starts one.
using System.Collections.Concurrent;

namespace DeviceStandIn;

public class RadioLogger
{
    const byte InitRequestAck = 0x01, Init = 0x02, ReadProperties = 0x0D, WriteProperties = 0x0E, ReadLogData = 0x0F;
    const byte FirmwareUpdate = 0x29, Unpair = 0x31, DeleteLogData = 0x33;
    const byte UpdateMeasurement = 0x80, InitRequest = 0x81, SyncRequest = 0x84, FirmwareAnswer = 169;
    const int PartSize = 100;
    const byte FirmwarePartLength = 120;
    /// <summary>
    /// Sync times are after 2000 (seconds since 1970).
    /// </summary>
    const uint SyncTimesFrom = 946684800;

    readonly BlockingCollection<byte[]> _FirmwareAnswers = new BlockingCollection<byte[]>();

    public uint Serial { get; }
    public byte DeviceType { get; }
    public AmberModule Module { get; set; }
    public byte Channel { get; set; }
    public byte NetId { get; private set; } = 0xFF;
    public byte Address { get; private set; }
    public ushort Interval { get; private set; }
    public sbyte Rssi { get; set; } = -60;
    public bool InitAcknowledged { get; private set; }

    /// <summary>
    /// The gateway time of the last sync, null before one.
    /// </summary>
    public DateTime? LastSync { get; private set; }

    /// <summary>
    /// Answers of the read commands, by radio command code; writes of properties replace theirs.
    /// </summary>
    public Dictionary<byte, byte[]> Answers { get; } = new Dictionary<byte, byte[]>();

    /// <summary>
    /// Logged pages of format 5 (each starts with its time), answered to a log read for its range.
    /// </summary>
    public List<byte[]> LogPages { get; } = new List<byte[]>();

    /// <summary>
    /// Every command the logger took, with its parameters.
    /// </summary>
    public List<(byte Command, byte[] Data)> Commands { get; } = new List<(byte, byte[])>();

    /// <summary>
    /// The image the last completed firmware update brought, null before.
    /// </summary>
    public byte[] FirmwareImage { get; private set; }

    public RadioLogger(uint serial, byte deviceType, ushort firmwareId, byte channel)
    {
        Serial = serial;
        DeviceType = deviceType;
        Channel = channel;
        Answers[0x00] = new byte[] { 1 }.Concat(BitConverter.GetBytes(firmwareId)).Concat(new byte[] { 1, 0, 1, 0, 1, 0 }).ToArray();
    }

    /// <summary>
    /// A logger that the gateway paired before.
    /// </summary>
    public RadioLogger Paired(byte netId, byte address)
    {
        NetId = netId;
        Address = address;
        return this;
    }

    public bool Hears(byte channel, byte netId, byte address) => channel == Channel && (netId == 0xFF || netId == NetId) && (address == 0 || address == Address);

    byte[] Head(byte command) => new[] { command, DeviceType }.Concat(BitConverter.GetBytes(Serial)).ToArray();

    public void SendInitRequest(params byte[] valueTypes)
    {
        Module.FromRadio(this, Head(InitRequest).Append((byte)valueTypes.Length).Concat(valueTypes).ToArray());
    }

    public void SendSyncRequest()
    {
        Module.FromRadio(this, Head(SyncRequest).Append((byte)1).ToArray());
    }

    /// <summary>
    /// A measurement in the protocol version 1 (flags bit 5), with the values by type.
    /// </summary>
    public void SendMeasurement(DateTime time, params (byte Type, float Value)[] values)
    {
        var data = Head(UpdateMeasurement).Concat(BitConverter.GetBytes((uint)(time - DateTime.UnixEpoch).TotalSeconds))
            .Concat(new byte[] { 0x20, 90 }).Concat(BitConverter.GetBytes(Serial + 1)).Append((byte)values.Length);
        foreach (var v in values)
            data = data.Concat(new byte[] { v.Type, 0 }).Concat(BitConverter.GetBytes(v.Value));
        Module.FromRadio(this, data.ToArray());
    }

    /// <summary>
    /// A telegram from the gateway: a firmware answer, or a sync (6 bytes: seconds since 1970 and
    /// milliseconds) followed by a command, in format 1 with the 0xFF marker and the serial first.
    /// </summary>
    public void Receive(byte[] data)
    {
        if (data.Length >= 2 && data[0] == FirmwareAnswer)
        {
            _FirmwareAnswers.Add(data);
            return;
        }
        // a command sent without a sync starts with the command; a sync starts with a time
        bool synced = data.Length >= 6 && BitConverter.ToUInt32(data, 0) >= SyncTimesFrom;
        if (synced)
            LastSync = DateTime.UnixEpoch.AddSeconds(BitConverter.ToUInt32(data, 0)).AddMilliseconds(BitConverter.ToUInt16(data, 4));
        int at = synced ? 6 : 0;
        if (synced && data.Length > 11 && data[6] == 0xFF)
        {
            if (BitConverter.ToUInt32(data, 7) != Serial) return;
            at = 11;
        }
        if (data.Length <= at) return;
        byte command = data[at];
        byte[] parameters = data.Skip(at + 1).ToArray();
        switch (command)
        {
            case InitRequestAck when parameters.Length >= 4 && BitConverter.ToUInt32(parameters, 0) == Serial:
                InitAcknowledged = true;
                return;
            case Init when parameters.Length >= 9 && BitConverter.ToUInt32(parameters, 0) == Serial:
                NetId = parameters[4];
                Address = parameters[5];
                Channel = parameters[6];
                Interval = BitConverter.ToUInt16(parameters, 7);
                Module.FromRadio(this, new byte[] { Init | 0x80, 0x80 });
                return;
            case InitRequestAck:
            case Init:
                return;
        }
        lock (Commands) Commands.Add((command, parameters));
        byte[] answer = Answer(command, parameters);
        if (answer == null)
        {
            Module.FromRadio(this, new byte[] { command, 0x80 });
            return;
        }
        for (int part = 0; part == 0 || part * PartSize < answer.Length; part++)
        {
            bool last = (part + 1) * PartSize >= answer.Length;
            Module.FromRadio(this, new[] { (byte)(command | 0x80), (byte)(part | (last ? 0x80 : 0)) }.Concat(answer.Skip(part * PartSize).Take(PartSize)).ToArray());
        }
        if (command == Unpair)
        {
            NetId = 0xFF;
            Address = 0;
        }
        if (command == FirmwareUpdate && parameters.Length == 3 && parameters[0] == 1)
        {
            ushort firmwareId = BitConverter.ToUInt16(parameters, 1);
            new Thread(() => PullFirmware(firmwareId)) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// The answer to a command from the logger's memory; writes are acknowledged empty.
    /// </summary>
    byte[] Answer(byte command, byte[] parameters)
    {
        switch (command)
        {
            case WriteProperties:
                // the settings written lead the properties answer, which goes on with fixed data
                if (!Answers.TryGetValue(ReadProperties, out byte[] old) || old.Length < parameters.Length) return null;
                Answers[ReadProperties] = parameters.Concat(old.Skip(parameters.Length)).ToArray();
                return new byte[0];
            case ReadLogData when parameters.Length == 8:
                uint from = BitConverter.ToUInt32(parameters, 0), to = BitConverter.ToUInt32(parameters, 4);
                return new byte[] { 5 }.Concat(LogPages.Where(p => BitConverter.ToUInt32(p, 0) >= from && BitConverter.ToUInt32(p, 0) <= to).SelectMany(p => p)).ToArray();
            case DeleteLogData:
                LogPages.Clear();
                return new byte[0];
        }
        if (Answers.TryGetValue(command, out byte[] answer))
            return answer;
        // the other write commands (settings, pairing, service mode, energy counter, unpair,
        // calibration mode, firmware update start) are acknowledged
        return command is 0x09 or 0x17 or 0x29 or 0x30 or 0x31 or 0x34 or 0x36 ? new byte[0] : null;
    }

    /// <summary>
    /// Asks the gateway for the update info, then each part (a blank run comes as a count), then
    /// the end.
    /// </summary>
    void PullFirmware(ushort firmwareId)
    {
        byte[] Ask(params byte[] request)
        {
            Module.FromRadio(this, new byte[] { FirmwareUpdate }.Concat(request).ToArray());
            return _FirmwareAnswers.TryTake(out byte[] a, 3000) && a[1] == 0x80 ? a.Skip(2).ToArray() : null;
        }
        byte[] id = BitConverter.GetBytes(firmwareId);
        byte[] info = Ask(2, id[0], id[1], FirmwarePartLength);
        if (info == null) return;
        int count = BitConverter.ToUInt16(info, 2);
        var image = new List<byte>();
        for (int part = 0; part < count;)
        {
            byte[] p = Ask(new byte[] { 3 }.Concat(id).Concat(BitConverter.GetBytes((ushort)part)).ToArray());
            if (p == null) return;
            int number = BitConverter.ToUInt16(p, 3);
            if (p[2] != 0)
            {
                image.AddRange(Enumerable.Repeat((byte)0xFF, number * FirmwarePartLength));
                part += number;
            }
            else
            {
                image.AddRange(p.Skip(5));
                part++;
            }
        }
        if (Ask(4) != null)
            FirmwareImage = image.ToArray();
    }
}

/*
 * Describes EEPROM reads and writes as command objects, and splits larger writes into several of
 * them. EEPROMData holds an address, a length and a byte buffer. It turns them into the parameter
 * bytes of a read or write request, and takes the raw bytes of a read reply. The other classes
 * each build EEPROMData_Clip, EEPROMData_Probe or EEPROMData_RfMiniLogger commands from input
 * properties. They pass the commands one at a time to functions.Write, stop at the first status
 * other than NO_ERROR and return it. The attributes tie each writer to its firmware IDs and to the
 * WriteEeprom command.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM;
using Status = galsaVex.PortDriver.PellaRa.Status;

[ClassNiceName("EEPROM data")]
public abstract class EEPROMData : ISerializeReadParameter, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public ushort Address { get; set; }

    public byte Length { get; set; }

    public byte[] Data { get; set; }

    /// <summary>
    /// Read request: Length goes first as a single byte, then Address through the stream's Write
    /// extension; Data is not sent.
    /// </summary>
    public byte[] SerializeReadParameter()
    {
        using (var stream = new MemoryStream())
        {
            stream.WriteByte(Length);
            stream.Write(Address);

            return stream.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // The reply is stored as given, without being checked against Length, so Data refers to
        // the caller's array.
        Data = data;
    }

    public byte[] SerializeWriteParameter()
    {
        // Write request: Address followed by every byte of Data. Length is not sent, so Data alone
        // decides how many bytes are written, and a null Data throws on Data.Length.
        using (var stream = new MemoryStream())
        {
            stream.Write(Address);
            stream.Write(Data, 0, Data.Length);

            return stream.ToArray();
        }
    }
}

[ClassNiceName("EEPROM data (array)")]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.Clip_DiffPress)]
[FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
public class EEPROMDataByteArray_Clip : IObjectCustomWriter
{
    public ushort Address { get; set; }

    public string HexData { get; set; }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        // Every "0x", space, CR and LF is removed wherever it occurs, so "0x12 0x34" and "1234"
        // give the same two bytes. A null HexData becomes empty, sends nothing and returns
        // NO_ERROR.
        var val = (HexData ?? "").Replace("0x", "").Replace(" ", "").Replace("\r", "").Replace("\n", "");
        var data = new MemoryStream();

        // Each pair of characters becomes one byte, and an odd last character is dropped. A pair
        // that is not hex makes Convert.ToByte throw FormatException.
        for (int i = 0; i < val.Length / 2; i++)
        {
            var s = val.Substring(i * 2, 2);
            var b = Convert.ToByte(s, 16);
            data.Write(b);
        }

        var writeCmd = new EEPROMData_Clip();
        var status = Status.NO_ERROR;

        int r;
        var tmp = new byte[64];
        data.Position = 0;

        // For 150 bytes the commands go to Address, Address+64 and Address+128, with lengths 64,
        // 64 and 22.
        while ((r = data.Read(tmp, 0, tmp.Length)) > 0)
        {
            // The position after the read minus the count read is the chunk's offset in the data.
            // Convert.ToUInt16 throws OverflowException if Address plus that offset exceeds 65535.
            writeCmd.Address = Convert.ToUInt16(Address + (data.Position - r));
            writeCmd.Length = Convert.ToByte(r);
            // A new array is made for each chunk, because the next read overwrites tmp and
            // writeCmd itself is reused.
            writeCmd.Data = new byte[r];
            Array.Copy(tmp, 0, writeCmd.Data, 0, r);

            status = await functions.Write(writeCmd);

            if (status != Status.NO_ERROR)
            {
                break;
            }
        }

        data.Dispose();

        return status;
    }
}

[ClassNiceName("EEPROM data (array)")]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
public class EEPROMDataByteArray_Probe : IObjectCustomWriter
{
    public ushort Address { get; set; }

    public string HexData { get; set; }

    /// <summary>
    /// Same steps as EEPROMDataByteArray_Clip.Write, except that it builds EEPROMData_Probe
    /// commands.
    /// </summary>
    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        var val = (HexData ?? "").Replace("0x", "").Replace(" ", "").Replace("\r", "").Replace("\n", "");
        var data = new MemoryStream();

        for (int i = 0; i < val.Length / 2; i++)
        {
            var s = val.Substring(i * 2, 2);
            var b = Convert.ToByte(s, 16);
            data.Write(b);
        }

        var writeCmd = new EEPROMData_Probe();
        var status = Status.NO_ERROR;

        int r;
        var tmp = new byte[64];
        data.Position = 0;

        while ((r = data.Read(tmp, 0, tmp.Length)) > 0)
        {
            writeCmd.Address = Convert.ToUInt16(Address + (data.Position - r));
            writeCmd.Length = Convert.ToByte(r);
            writeCmd.Data = new byte[r];
            Array.Copy(tmp, 0, writeCmd.Data, 0, r);

            status = await functions.Write(writeCmd);

            if (status != Status.NO_ERROR)
            {
                break;
            }
        }

        data.Dispose();

        return status;
    }
}

[ClassNiceName("EEPROM data (multiple)")]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.Clip_DiffPress)]
[FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
public class EEPROMDataByteList_Clip : IObjectCustomWriter
{
    public List<WriteEntry> Entries { get; set; }

    public EEPROMDataByteList_Clip()
    {
        Entries = new List<WriteEntry>();
    }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        Status status = Status.NO_ERROR;

        // An empty list sends nothing and returns NO_ERROR. After a failed write, the later
        // entries are not sent.
        foreach (var entry in Entries)
        {
            var writeCmd = new EEPROMData_Clip
            {
                Address = entry.Address,
                Data = new byte[] { entry.Value },
                Length = 1
            };

            status = await functions.Write(writeCmd);

            if (status != Status.NO_ERROR)
            {
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// One byte value and the EEPROM address it is written to.
    /// </summary>
    public class WriteEntry
    {
        public UInt16 Address { get; set; }
        public byte Value { get; set; }
    }
}

[ClassNiceName("EEPROM data (multiple)")]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
public class EEPROMDataByteList_Probe : IObjectCustomWriter
{
    public List<WriteEntry> Entries { get; set; }

    public EEPROMDataByteList_Probe()
    {
        Entries = new List<WriteEntry>();
    }

    /// <summary>
    /// Same loop as EEPROMDataByteList_Clip.Write, with EEPROMData_Probe commands.
    /// </summary>
    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        Status status = Status.NO_ERROR;

        foreach (var entry in Entries)
        {
            var writeCmd = new EEPROMData_Probe
            {
                Address = entry.Address,
                Data = new byte[] { entry.Value },
                Length = 1
            };

            status = await functions.Write(writeCmd);

            if (status != Status.NO_ERROR)
            {
                break;
            }
        }

        return status;
    }

    public class WriteEntry
    {
        public UInt16 Address { get; set; }
        public byte Value { get; set; }
    }
}

[ClassNiceName("EEPROM data (multiple)")]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
[FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
public class EEPROMDataByteList_RfMiniLogger : IObjectCustomWriter
{
    public List<WriteEntry> Entries { get; set; }

    public EEPROMDataByteList_RfMiniLogger()
    {
        Entries = new List<WriteEntry>();
    }

    /// <summary>
    /// Same loop as EEPROMDataByteList_Clip.Write, with EEPROMData_RfMiniLogger commands.
    /// </summary>
    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        Status status = Status.NO_ERROR;

        foreach (var entry in Entries)
        {
            var writeCmd = new EEPROMData_RfMiniLogger
            {
                Address = entry.Address,
                Data = new byte[] { entry.Value },
                Length = 1
            };

            status = await functions.Write(writeCmd);

            if (status != Status.NO_ERROR)
            {
                break;
            }
        }

        return status;
    }

    public class WriteEntry
    {
        public UInt16 Address { get; set; }
        public byte Value { get; set; }
    }
}

/*
 * Second layout of the Di mini logger factory record, tagged with firmware id RfMiniLoggerDi and
 * value 2 and with RF factory read and write commands only. It shares the identity, production
 * step and adjust fields of the first layout and appends three bytes: two unused ones and then
 * EEPROMEntriesVersion. DeserializeReadAnswer skips the two unused bytes and
 * SerializeWriteParameter fills them with zero, so both methods reach the version byte at the same
 * offset.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory;

[RfReadCommand(RfCommand.ReadFactory)]
[RfWriteCommand(RfCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerDi, 2)]
public class FactoryData_V2_RfMiniLoggerDi : FactoryData, IFactoryData_AdjustInfo, ISerializeWriteParameter, IDeserializeReadAnswer
{
    public override DeviceType DeviceType { get; set; }
    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }

    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    public byte AdjustId { get; set; }
    public DateTime AdjustDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }
    
    //NOT to Ordinary factory Data
    public byte EEPROMEntriesVersion { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);
        DeviceType = (DeviceType)stream.ReadBYTE();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        Serial = stream.ReadUInt();

        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();

        HWTestId = stream.ReadBYTE();
        HWTestDate = stream.ReadDateTime();

        AdjustId = stream.ReadBYTE();
        AdjustDate = stream.ReadDateTime();

        EndtestId = stream.ReadBYTE();
        EndtestDate = stream.ReadDateTime();
        // The two spare bytes are read and thrown away; without these reads a spare byte would
        // land in EEPROMEntriesVersion.
        stream.ReadBYTE();
        stream.ReadBYTE();
        EEPROMEntriesVersion = stream.ReadBYTE();
    }

    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();
        stream.WriteByte((byte)DeviceType);
        stream.Write(PCBNumber);
        stream.Write(PCBVersion);
        stream.Write(Serial);

        stream.WriteByte(RPCId);
        stream.Write(RPCDate);

        stream.WriteByte(HWTestId);
        stream.Write(HWTestDate);

        stream.WriteByte(AdjustId);
        stream.Write(AdjustDate);

        stream.WriteByte(EndtestId);
        stream.Write(EndtestDate);

        stream.Write((byte)0); // spare bytes
        stream.Write((byte)0); // spare bytes
        // Written last, so the payload ends with the version byte, as the reader expects.
        stream.Write(EEPROMEntriesVersion);

        return stream.ToArray();
    }
}

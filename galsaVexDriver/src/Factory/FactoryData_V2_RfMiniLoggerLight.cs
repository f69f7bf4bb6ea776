/*
 * Second layout of the Light mini logger factory record, tagged with firmware id RfMiniLoggerLight
 * and value 2 and with RF factory read and write commands only. After the shared identity,
 * production step and adjust fields come LightRNominal, one spare byte and EEPROMEntriesVersion.
 * The writer sends zero for the spare byte and the reader skips it. The version byte is therefore
 * the third byte after the end test date in both directions, the same place it has in the second
 * Di layout.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.IO;

namespace galsaVex.Driver.Factory;

[RfReadCommand(RfCommand.ReadFactory)]
[RfWriteCommand(RfCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerLight, 2)]
public class FactoryData_V2_RfMiniLoggerLight : FactoryData, IFactoryData_AdjustInfo, IFactoryData_Light, ISerializeWriteParameter,
    IDeserializeReadAnswer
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

    public byte LightRNominal { get; set; }

    /// <summary>
    /// The only member not present in the first Light layout; it is set from the last byte read.
    /// </summary>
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

        LightRNominal = stream.ReadBYTE();
        // Spare byte between LightRNominal and the version; dropping this read would put the spare
        // byte into the version.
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

        stream.Write(LightRNominal);

        stream.Write((byte)0); //spare byte
        stream.Write(EEPROMEntriesVersion);

        return stream.ToArray();
    }

}

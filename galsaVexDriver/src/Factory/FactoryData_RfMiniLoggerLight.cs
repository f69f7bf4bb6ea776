/*
 * Uses the same identity, production step and adjust layout as the first Di mini logger record,
 * followed by one trailing byte, LightRNominal, which is exposed through IFactoryData_Light.
 * DeserializeReadAnswer and SerializeWriteParameter walk the fields in the same fixed order and
 * must stay in step. The attributes bind the class to RF and Modbus factory read and write
 * commands and to firmware id RfMiniLoggerLight with value 1.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory;

[RfReadCommand(RfCommand.ReadFactory)]
[RfWriteCommand(RfCommand.WriteFactory)]
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerLight, 1)]
public class FactoryData_RfMiniLoggerLight : FactoryData, IFactoryData_AdjustInfo, IFactoryData_Light, ISerializeWriteParameter,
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

    /// <summary>
    /// Last field of the layout; it comes after the end test date in both directions.
    /// </summary>
    public byte LightRNominal { get; set; }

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

        // Read last, after every field shared with the Di layout, so this record is the Di record
        // plus this one byte.
        LightRNominal = stream.ReadBYTE();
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

        // Goes through the Write overload rather than WriteByte like the other single bytes; the
        // reader takes it back with ReadBYTE.
        stream.Write(LightRNominal);

        return stream.ToArray();
    }
}

/*
 * Holds a device's identity (type, PCB number and version, serial) and the id and date of four
 * production steps (RPC, hardware test, adjust, end test), and converts them to and from a flat
 * byte array. DeserializeReadAnswer fills the properties from a read answer and
 * SerializeWriteParameter builds the write payload. Both walk the fields in one fixed order, so
 * the two methods must change together. The attributes tie the class to RF and Modbus factory read
 * and write commands and to firmware id RfMiniLoggerDi with value 1.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.RfMiniLoggerDi, 1)]
public class FactoryData_RfMiniLoggerDi : FactoryData, IFactoryData_AdjustInfo, ISerializeWriteParameter, IDeserializeReadAnswer
{
    public override DeviceType DeviceType { get; set; }
    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }

    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    /// <summary>
    /// The adjust fields are not FactoryData overrides; they come with IFactoryData_AdjustInfo and
    /// sit between the hardware test block and the end test block in the byte layout.
    /// </summary>
    public byte AdjustId { get; set; }
    public DateTime AdjustDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        // Fields are read strictly in sequence from the start of data, so a field added or dropped
        // early in the layout shifts every later value.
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

        return stream.ToArray();
    }
}

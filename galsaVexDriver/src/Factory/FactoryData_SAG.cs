/*
 * Identity and production step record for firmware id StandAloneGateway, tagged with Modbus
 * factory read and write commands only. It has no adjust block. Instead, a MAC address sits right
 * after the serial, ahead of the RPC, hardware test and end test id/date pairs.
 * SerializeWriteParameter and DeserializeReadAnswer both follow this order, and the comments in
 * each method mark the same three groups.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Factory;


[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.StandAloneGateway, 1)]
public class FactoryData_SAG : FactoryData, IFactoryData_MAC, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public override DeviceType DeviceType { get; set; }
    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }

    /// <summary>
    /// Written with a Write overload and read back with ReadMAC; its place between Serial and RPCId
    /// is part of the layout.
    /// </summary>
    public PhysicalAddress MAC { get; set; }

    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }

    public byte[] SerializeWriteParameter()
    {
        // Every field here, single bytes included, goes through Write overloads rather than
        // WriteByte.
        using var stream = new MemoryStream();

        //Device Group
        stream.Write((byte)DeviceType);
        stream.Write(PCBNumber);
        stream.Write(PCBVersion);
        stream.Write(Serial);

        //Device Specific
        stream.Write(MAC);

        //Factory
        stream.Write(RPCId);
        stream.Write(RPCDate);

        stream.Write(HWTestId);
        stream.Write(HWTestDate);

        stream.Write(EndtestId);
        stream.Write(EndtestDate);
        return stream.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // Reads the groups in the writer's order: device group, then the MAC, then the three
        // production steps.
        using var stream = new MemoryStream(data);

        //Device Group
        DeviceType = (DeviceType)stream.ReadBYTE();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        Serial = stream.ReadUInt();

        //Device Specific
        MAC = stream.ReadMAC();

        //Factory
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();

        HWTestId = stream.ReadBYTE();
        HWTestDate = stream.ReadDateTime();

        EndtestId = stream.ReadBYTE();
        EndtestDate = stream.ReadDateTime();
    }
}

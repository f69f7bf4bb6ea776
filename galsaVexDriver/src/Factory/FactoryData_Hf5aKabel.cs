/*
 * Converts factory data for a cable variant between properties and command bytes. Unlike the other
 * layouts, it starts with a ushort FactoryId and has no Adjust block. After the production number
 * and the RS485 flag, three output enable switches are packed into one bitmask byte. Both methods
 * must agree on the order and on the bit positions.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

// ReSharper disable VirtualMemberCallInConstructor
// ReSharper disable UseObjectOrCollectionInitializer

namespace galsaVex.Driver.Factory;

/// <summary>
/// Tags the class with the factory read and write commands and with firmware ID HF5A_Kabel, with
/// the value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HF5A_Kabel, 1)]
public class FactoryData_Hf5aKabel : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter
{
    #region Implementation of IDeserializeReadAnswer

    /// <summary>
    /// This is written first and read first, so every later field is offset by its width.
    /// </summary>
    public ushort FactoryId { get; set; }

    public override DeviceType DeviceType { get; set; }
    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }


    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }
    public long GpvProductionId { get; set; }
    public bool EnableRS485 { get; set; }
    public bool Enable_0_20mA { get; set; }
    public bool Enable_4_20mA { get; set; }
    public bool Enable_0_10V { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();
        ms.Write(FactoryId);
        ms.Write((byte)DeviceType);
        ms.Write(PCBNumber);
        ms.Write(PCBVersion);
        ms.Write(Serial);

        ms.Write(RPCId);
        ms.Write(RPCDate);

        ms.Write(HWTestId);
        ms.Write(HWTestDate);

        ms.Write(EndtestId);
        ms.Write(EndtestDate);

        ms.Write(GpvProductionId);
        ms.Write(EnableRS485);

        // Each enabled output adds its bit once: 0-10V adds 1, 0-20mA adds 2 and 4-20mA adds 4.
        // For example, 0-10V and 4-20mA enabled give 1 + 4 = 5.
        byte flags = 0;
        if (Enable_0_10V) flags++;
        if (Enable_0_20mA) flags += 2;
        if (Enable_4_20mA) flags += 4;

        ms.Write(flags);

        return ms.ToArray();
    }

    /// <summary>
    /// Reads the fields in write order, then splits the packed byte back into the three switches.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        FactoryId = ms.ReadUShort();
        DeviceType = (DeviceType)ms.ReadBYTE();
        PCBNumber = ms.ReadUShort();
        PCBVersion = ms.ReadUShort();
        Serial = ms.ReadUInt();

        RPCId = ms.ReadBYTE();
        RPCDate = ms.ReadDateTime();

        HWTestId = ms.ReadBYTE();
        HWTestDate = ms.ReadDateTime();

        EndtestId = ms.ReadBYTE();
        EndtestDate = ms.ReadDateTime();

        GpvProductionId = ms.ReadLong();

        EnableRS485 = ms.ReadBool();
        var flags = ms.ReadBYTE();

        // Each switch tests its own bit, so other bits are ignored. For example, 5 decodes to
        // 0-10V on, 0-20mA off and 4-20mA on.
        Enable_0_10V = (flags & 1) > 0;
        Enable_0_20mA = (flags & 2) > 0;
        Enable_4_20mA = (flags & 4) > 0;
    }

    #endregion
}

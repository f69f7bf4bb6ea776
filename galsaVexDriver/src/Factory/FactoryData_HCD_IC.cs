/*
 * Converts the shortest of these factory layouts between properties and command bytes: the common
 * identity, date and test blocks, then the Adjust pair, then one flags byte. The write and read
 * methods share only the properties and must stay in the same order.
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
/// Tags the class with the factory read and write commands and with firmware ID HCD_IC, with the
/// value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HCD_IC, 1)]
public class FactoryData_HCD_IC : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter, 
    IFactoryData_AdjustInfo, 
    IFactoryData_HCD_IDFlags
{
    #region Implementation of IDeserializeReadAnswer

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
    public byte AdjustId { get; set; }
    public DateTime AdjustDate { get; set; }
    public FactoryFlags_HCD_IC Flags { get; set; }
    /// <summary>
    /// Appends the fields to a memory stream in wire order, with Adjust placed between HWTest and
    /// Endtest. The last byte written is the Flags value cast to a byte.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();
        ms.Write((byte)DeviceType);
        ms.Write(PCBNumber);
        ms.Write(PCBVersion);
        ms.Write(Serial);
        ms.Write(RPCId);
        ms.Write(RPCDate);
        ms.Write(HWTestId);
        ms.Write(HWTestDate);
        ms.Write(AdjustId);
        ms.Write(AdjustDate);
        ms.Write(EndtestId);
        ms.Write(EndtestDate);
        ms.Write((byte)Flags);

        return ms.ToArray();
    }

    /// <summary>
    /// Reads the fields back in the order SerializeWriteParameter writes them. Flags is the last
    /// field read, and any bytes after it are ignored.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        DeviceType = (DeviceType)ms.ReadBYTE();
        PCBNumber = ms.ReadUShort();
        PCBVersion = ms.ReadUShort();
        Serial = ms.ReadUInt();
        RPCId = ms.ReadBYTE();
        RPCDate = ms.ReadDateTime();
        HWTestId = ms.ReadBYTE();
        HWTestDate = ms.ReadDateTime();
        AdjustId = ms.ReadBYTE();
        AdjustDate = ms.ReadDateTime();
        EndtestId = ms.ReadBYTE();
        EndtestDate = ms.ReadDateTime();
        // The cast keeps any bit pattern, including bits the enum does not name.
        Flags = (FactoryFlags_HCD_IC)ms.ReadBYTE();
    }

    #endregion
}

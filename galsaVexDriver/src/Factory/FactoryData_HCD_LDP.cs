/*
 * Converts factory data between properties and the factory command bytes. It follows the HCD_IC
 * layout, but uses probe flags and adds a trailing Filter byte. Both methods depend on the same
 * field order.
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
/// Tags the class with the factory read and write commands and with firmware ID HCD_LDP, with the
/// value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HCD_LDP, 1)]
public class FactoryData_HCD_LDP : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter, 
    IFactoryData_AdjustInfo, 
    IFactoryData_ProbeFlags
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
    public FactoryFlags_Probe Flags { get; set; }
    public byte Filter { get; set; }

    /// <summary>
    /// Writes the common blocks with Adjust between HWTest and Endtest, then the probe flags as one
    /// byte and Filter as one byte.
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
        // Flags comes before Filter, and DeserializeReadAnswer reads them in that order.
        ms.Write((byte)Flags);
        ms.Write(Filter);

        return ms.ToArray();
    }

    /// <summary>
    /// Reads the fields in write order, so the final two bytes become Flags and then Filter. The
    /// enum cast does not validate the flag bits.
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
        Flags = (FactoryFlags_Probe)ms.ReadBYTE();
        Filter = ms.ReadBYTE();
    }

    #endregion
}

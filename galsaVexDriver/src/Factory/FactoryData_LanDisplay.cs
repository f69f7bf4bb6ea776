/*
 * Converts factory data for a LAN display device between properties and command bytes. The layout
 * is the common identity block, the MAC address right after Serial, and then the RPC, HWTest and
 * Endtest pairs, with no Adjust or flags fields. Both methods must keep this order.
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
/// Tags the class with the factory read and write commands and with firmware ID LanDisplay, with
/// the value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.LanDisplay, 1)]
public class FactoryData_LanDisplay : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter, 
    IFactoryData_MAC
{
    #region Implementation of IDeserializeReadAnswer

    public override DeviceType DeviceType { get; set; }
    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }
    public PhysicalAddress MAC { get; set; }

    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }

    /// <summary>
    /// Writes MAC after Serial and before the RPC pair. ReadMAC in DeserializeReadAnswer must
    /// consume exactly what this Write produces, or every later date and ID shifts.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();
        ms.Write((byte)DeviceType);
        ms.Write(PCBNumber);
        ms.Write(PCBVersion);
        ms.Write(Serial);
        ms.Write(MAC);

        ms.Write(RPCId);
        ms.Write(RPCDate);

        ms.Write(HWTestId);
        ms.Write(HWTestDate);

        ms.Write(EndtestId);
        ms.Write(EndtestDate);

        return ms.ToArray();
    }

    /// <summary>
    /// Reads the fields in the order SerializeWriteParameter writes them. The DeviceType cast
    /// accepts any byte value.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        DeviceType = (DeviceType)ms.ReadBYTE();
        PCBNumber = ms.ReadUShort();
        PCBVersion = ms.ReadUShort();
        Serial = ms.ReadUInt();
        MAC = ms.ReadMAC();

        RPCId = ms.ReadBYTE();
        RPCDate = ms.ReadDateTime();

        HWTestId = ms.ReadBYTE();
        HWTestDate = ms.ReadDateTime();

        EndtestId = ms.ReadBYTE();
        EndtestDate = ms.ReadDateTime();
    }

    #endregion
}

/*
 * Converts factory data for one device family between its properties and the byte payload of the
 * factory read and write commands. SerializeWriteParameter appends the fields to a memory stream
 * and returns the bytes. DeserializeReadAnswer reads the same fields back in the same order and
 * with the same widths. The two methods share only the properties, so any field added, removed or
 * reordered in one method must be changed the same way in the other.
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
/// Tags the class with the factory read and write commands and with firmware IDs HF3A and HF32A,
/// each with the value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HF3A, 1)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HF32A, 1)]
public class FactoryData_HC2A : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter,
    IFactoryData_AdjustInfo,
    IFactoryData_HCD_IDFlags,
    IFactoryData_ProbeGainType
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
    public long GPVNumber { get; set; }
    public bool DisplayAvailable { get; set; }
    public bool RS485Available { get; set; }
    public ProbeGainType CableLength { get; set; }
    public HumiditySensorType SensorType { get; set; }
    public ushort PropertyId { get; set; }

    /// <summary>
    /// The Adjust pair is written between the hardware test pair and the end test pair, not where
    /// its properties are declared; DeserializeReadAnswer relies on this exact position.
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
        ms.Write(GPVNumber);
        ms.Write(DisplayAvailable);
        ms.Write(RS485Available);
        // CableLength is written as a ushort, while Flags and SensorType are written as single
        // bytes; the read side uses the same widths, so changing one width shifts every later
        // field.
        ms.Write((ushort)CableLength);
        ms.Write((byte)Flags);
        ms.Write((byte)SensorType);
        ms.Write(PropertyId);

        return ms.ToArray();
    }

    /// <summary>
    /// Reads the fields in the order SerializeWriteParameter writes them, so bytes it produced read
    /// back to the same values. The enum casts accept any raw number and do not check its range.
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
        GPVNumber = ms.ReadLong();
        DisplayAvailable = ms.ReadBool();
        RS485Available = ms.ReadBool();
        CableLength = (ProbeGainType)ms.ReadUShort();
        Flags = (FactoryFlags_HCD_IC)ms.ReadBYTE();
        SensorType = (HumiditySensorType)ms.ReadBYTE();
        PropertyId = ms.ReadUShort();
    }

    #endregion
}

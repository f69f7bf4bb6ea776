/*
 * Converts factory data for one device family between its properties and the factory command
 * payload. The layout matches the HF3A variant, except that the two availability booleans are
 * absent and two strings follow PropertyId. SerializeWriteParameter and DeserializeReadAnswer must
 * keep the same field order, widths and string lengths.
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
/// Tags the class with the factory read and write commands and with firmware ID HC2A, with the
/// value 1.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HC2A, 1)]
public class FactoryData_HC2AU : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter,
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
    public ProbeGainType CableLength { get; set; }
    public HumiditySensorType SensorType { get; set; }
    public ushort PropertyId { get; set; }
    public string Vendorname { get; set; }
    public string DeviceName { get; set; }

    /// <summary>
    /// Writes the fields in the order DeserializeReadAnswer expects. Adjust comes between the
    /// hardware test and end test blocks, and the two strings come last.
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
        // No DisplayAvailable or RS485Available bytes come before CableLength here, so its offset
        // differs from the HF3A layout.
        ms.Write((ushort)CableLength);
        ms.Write((byte)Flags);
        ms.Write((byte)SensorType);
        ms.Write(PropertyId);
        // The length arguments 10 and 8 must match those passed to ReadString below; otherwise
        // DeviceName is read from the wrong position.
        ms.Write(Vendorname, 10);
        ms.Write(DeviceName, 8);

        return ms.ToArray();
    }

    /// <summary>
    /// Mirrors SerializeWriteParameter field for field, so bytes it wrote read back to the same
    /// values. The enum casts take raw numbers without a range check.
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
        CableLength = (ProbeGainType)ms.ReadUShort();
        Flags = (FactoryFlags_HCD_IC)ms.ReadBYTE();
        SensorType = (HumiditySensorType)ms.ReadBYTE();
        PropertyId = ms.ReadUShort();
        Vendorname = ms.ReadString(10);
        DeviceName = ms.ReadString(8);
    }

    #endregion
}

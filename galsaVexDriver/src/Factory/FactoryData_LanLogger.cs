/*
 * Holds the factory record of a LAN logger and converts it to and from the Modbus factory command
 * payload. The two identify attributes let both listed firmware ids use this one layout.
 * SerializeWriteParameter and DeserializeReadAnswer handle the same fields in the same order: the
 * common device and test fields, the MAC after the serial, then four battery settings. Each read
 * continues where the previous one stopped, so the field order and widths in both methods must
 * stay in step.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.LanLogger, 1)]
[FirmwareIdFactoryIdIdentify(FirmwareID.LanLoggerD, 1)]
public class FactoryData_LanLogger : FactoryData, IFactoryData_BatterySettings, IFactoryData_MAC, IDeserializeReadAnswer, ISerializeWriteParameter
{
    /// <inheritdoc/>
    public override DeviceType DeviceType { get; set; }
    /// <inheritdoc/>
    public override ushort PCBNumber { get; set; }
    /// <inheritdoc/>
    public override ushort PCBVersion { get; set; }
    /// <inheritdoc/>
    public override uint Serial { get; set; }
    /// <inheritdoc/>
    public PhysicalAddress MAC { get; set; }
    /// <inheritdoc/>
    public override byte RPCId { get; set; }
    /// <inheritdoc/>
    public override DateTime RPCDate { get; set; }
    /// <inheritdoc/>
    public override byte HWTestId { get; set; }
    /// <inheritdoc/>
    public override DateTime HWTestDate { get; set; }
    /// <inheritdoc/>
    public override byte EndtestId { get; set; }
    /// <inheritdoc/>
    public override DateTime EndtestDate { get; set; }
    public ushort BattComparatorThreshold { get; set; }
    public ushort BattADCThreshold { get; set; }
    public ushort BattHysteresis { get; set; }
    /// <summary>
    /// Signed, unlike the three unsigned battery values above it, so it is read with ReadShort and
    /// written from a short. A negative coefficient keeps its sign only if both sides agree on
    /// this.
    /// </summary>
    public short BattTempCoeff { get; set; }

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
        ms.Write(BattComparatorThreshold);
        ms.Write(BattADCThreshold);
        ms.Write(BattHysteresis);
        ms.Write(BattTempCoeff);
        return ms.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // Reading starts at offset zero of the answer. Only the fields listed below are taken, so
        // any bytes after BattTempCoeff are left unread.
        using var ms = new MemoryStream(data);
        this.DeviceType = (DeviceType)ms.ReadBYTE();
        this.PCBNumber = ms.ReadUShort();
        this.PCBVersion = ms.ReadUShort();
        this.Serial = ms.ReadUInt();
        this.MAC = ms.ReadMAC();
        this.RPCId = ms.ReadBYTE();
        this.RPCDate = ms.ReadDateTime();
        this.HWTestId = ms.ReadBYTE();
        this.HWTestDate = ms.ReadDateTime();
        this.EndtestId = ms.ReadBYTE();
        this.EndtestDate = ms.ReadDateTime();
        this.BattComparatorThreshold = ms.ReadUShort();
        this.BattADCThreshold = ms.ReadUShort();
        this.BattHysteresis = ms.ReadUShort();
        this.BattTempCoeff = ms.ReadShort();
    }
}

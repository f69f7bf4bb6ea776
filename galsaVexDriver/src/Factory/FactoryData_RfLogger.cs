/*
 * Holds the factory record of an RF logger and converts it to and from the Modbus factory command
 * payload. It has no MAC, so the four battery settings follow EndtestDate directly, unlike the LAN
 * logger layouts, where the MAC sits after the serial. DeserializeReadAnswer and
 * SerializeWriteParameter share one field order and must be kept in step.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.RfLogger, 1)]
public class FactoryData_RfLogger : FactoryData, IFactoryData_BatterySettings, IDeserializeReadAnswer, ISerializeWriteParameter
{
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
    public ushort BattComparatorThreshold { get; set; }
    public ushort BattADCThreshold { get; set; }
    public ushort BattHysteresis { get; set; }
    /// <summary>
    /// Signed: it is read with ReadShort and written as a short, while the other three battery
    /// values are unsigned.
    /// </summary>
    public short BattTempCoeff { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        this.DeviceType = (DeviceType)ms.ReadBYTE();
        this.PCBNumber = ms.ReadUShort();
        this.PCBVersion = ms.ReadUShort();
        this.Serial = ms.ReadUInt();
        this.RPCId = ms.ReadBYTE();
        this.RPCDate = ms.ReadDateTime();
        this.HWTestId = ms.ReadBYTE();
        this.HWTestDate = ms.ReadDateTime();
        this.EndtestId = ms.ReadBYTE();
        this.EndtestDate = ms.ReadDateTime();
        // Here the battery settings start right after EndtestDate, since no MAC comes before them
        // in this layout.
        this.BattComparatorThreshold = ms.ReadUShort();
        this.BattADCThreshold = ms.ReadUShort();
        this.BattHysteresis = ms.ReadUShort();
        this.BattTempCoeff = ms.ReadShort();
    }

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
        ms.Write(EndtestId);
        ms.Write(EndtestDate);
        ms.Write(BattComparatorThreshold);
        ms.Write(BattADCThreshold);
        ms.Write(BattHysteresis);
        // This is the last field written, so the returned array ends with it.
        ms.Write(BattTempCoeff);
        return ms.ToArray();
    }
}

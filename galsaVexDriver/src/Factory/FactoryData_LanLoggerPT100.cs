/*
 * Holds the factory record of the LanLoggerPT100 firmware and converts it to and from the Modbus
 * factory command payload. The layout is the LAN logger one with its four battery settings,
 * followed by one extra byte for RTDTyp at the very end. Both methods list the fields in the same
 * order. Any change has to be made in both, so that reading a written payload gives back the same
 * values.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.LanLoggerPT100, 1)]
public class FactoryData_LanLoggerPT100 : FactoryData, IFactoryData_BatterySettings, IFactoryData_MAC, IDeserializeReadAnswer, ISerializeWriteParameter
{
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
    public ushort BattComparatorThreshold { get; set; }
    public ushort BattADCThreshold { get; set; }
    public ushort BattHysteresis { get; set; }
    public short BattTempCoeff { get; set; }
    /// <summary>
    /// Stored on the wire as a single byte after BattTempCoeff. The enum value is cast to byte when
    /// written and cast back when read.
    /// </summary>
    public RTDTyp RTDTyp { get; set; }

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
        ms.Write((byte)RTDTyp);
        return ms.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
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
        // This is the last field of the layout, read from the byte after BattTempCoeff. The cast
        // keeps whatever number the device sent.
        this.RTDTyp = (RTDTyp)ms.ReadBYTE();
    }
}

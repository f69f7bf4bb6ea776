/*
 * Holds the factory record of the LanLoggerDi firmware and converts it to and from the Modbus
 * factory command payload. Its byte layout is the same as the LAN logger one: the common fields,
 * the MAC after the serial, then four battery settings. Both methods must keep the same field
 * order and widths, since DeserializeReadAnswer takes each value from the position where the last
 * read stopped.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.LanLoggerDi, 1)]
public class FactoryData_LanLoggerDi : FactoryData, IFactoryData_BatterySettings, IFactoryData_MAC, IDeserializeReadAnswer, ISerializeWriteParameter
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
    /// <summary>
    /// The battery settings follow EndtestDate on the wire. Of the four, only BattTempCoeff is
    /// signed.
    /// </summary>
    public ushort BattComparatorThreshold { get; set; }
    public ushort BattADCThreshold { get; set; }
    public ushort BattHysteresis { get; set; }
    public short BattTempCoeff { get; set; }

    public byte[] SerializeWriteParameter()
    {
        // Each call builds a new stream, so the payload holds only this call's fields, and the
        // caller gets them from ToArray.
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
        using var ms = new MemoryStream(data);
        // Values are assigned straight from the reads with no range check. An enum cast keeps
        // undefined numbers as they are.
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

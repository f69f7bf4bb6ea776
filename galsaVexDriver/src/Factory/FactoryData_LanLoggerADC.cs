/*
 * Holds the factory record of a LAN ADC logger and converts it to and from the Modbus factory
 * command payload. The layout matches the LAN logger one up to EndtestDate but has no battery
 * settings, so the payload stops there. SerializeWriteParameter writes and DeserializeReadAnswer
 * reads the fields in one shared order, with the MAC placed between the serial and the RPC fields.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.LanAdc, 1)]
public class FactoryData_LanLoggerAdc : FactoryData, IFactoryData_MAC, IDeserializeReadAnswer, ISerializeWriteParameter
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

    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();
        ms.Write((byte)DeviceType);
        ms.Write(PCBNumber);
        ms.Write(PCBVersion);
        ms.Write(Serial);
        // The MAC goes right after the serial. Moving it here without moving ReadMAC in
        // DeserializeReadAnswer would misplace every later field.
        ms.Write(MAC);
        ms.Write(RPCId);
        ms.Write(RPCDate);
        ms.Write(HWTestId);
        ms.Write(HWTestDate);
        ms.Write(EndtestId);
        ms.Write(EndtestDate);
        return ms.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        // DeviceType is carried as one byte, and the cast back to the enum does not check that the
        // value is defined.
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

    }
}

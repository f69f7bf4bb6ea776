/*
 * Holds the factory record of an RF display and converts it to and from the Modbus factory command
 * payload, using only the common fields from DeviceType to EndtestDate. It shares its identify
 * attribute values with the RF-command class, which adds a firmware id and a factory id in front
 * of these same fields. DeserializeReadAnswer and SerializeWriteParameter use one field order, so
 * a change in one needs the same change in the other.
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
[FirmwareIdFactoryIdIdentify(FirmwareID.RfDisplay, 1)]
public class FactoryData_RfDisplay : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter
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
    /// <summary>
    /// Reads from the start of the answer. Any bytes past EndtestDate are ignored.
    /// </summary>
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

    }

    public byte[] SerializeWriteParameter()
    {
        // The stream is disposed when the method ends, after ToArray has copied its contents.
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
        return ms.ToArray();
    }
}

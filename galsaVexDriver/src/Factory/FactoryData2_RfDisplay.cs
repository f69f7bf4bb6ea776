/*
 * Holds the factory record of an RF display and converts it to and from the byte payload of the RF
 * factory read and write commands named in the attributes. Unlike the Modbus RF display layout,
 * this payload starts with a firmware id and a factory id before the common fields.
 * DeserializeReadAnswer and SerializeWriteParameter walk the same fields in the same order. A
 * change to one must be made in the other, or every later field shifts.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Factory;

[RfReadCommand(RfCommand.ReadFactory)]
[RfWriteCommand(RfCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.RfDisplay, 1)]
public class FactoryData2_RfDisplay : FactoryData, IDeserializeReadAnswer, ISerializeWriteParameter
{
    /// <summary>
    /// Taken from the first field of the read answer and written back first. The enum cast accepts
    /// any number, including ones the enum does not define.
    /// </summary>
    public FirmwareID FirmwareId { get; set; }
    public ushort FactoryId { get; set; }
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

    /// <inheritdoc/>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var ms = new MemoryStream(data);
        FirmwareId = (FirmwareID)ms.ReadUShort();
        FactoryId = ms.ReadUShort();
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

    /// <inheritdoc/>
    public byte[] SerializeWriteParameter()
    {
        using var ms = new MemoryStream();
        ms.Write((ushort)FirmwareId);
        ms.Write(FactoryId);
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
        // ToArray returns every byte written, whatever the current stream position is.
        return ms.ToArray();
    }
}

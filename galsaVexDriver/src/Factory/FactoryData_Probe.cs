/*
 * Holds the factory record of a probe identified by the HCD firmware id and converts it to and
 * from the Modbus factory command payload. Besides the common fields, it carries an adjustment id
 * and date and a one-byte flag set. The payload order differs from the property order: the
 * adjustment pair sits between HWTestDate and EndtestId, and Flags comes last. The serializer and
 * deserializer both follow this order, so they must change together.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory;

[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.HCD, 1)]
public class FactoryData_Probe : FactoryData, IFactoryData_AdjustInfo, IFactoryData_ProbeFlags, IDeserializeReadAnswer, ISerializeWriteParameter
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
    /// <inheritdoc/>
    public byte AdjustId { get; set; }
    /// <inheritdoc/>
    public DateTime AdjustDate { get; set; }
    /// <inheritdoc/>
    public FactoryFlags_Probe Flags { get; set; }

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
        // AdjustId and AdjustDate are written before the end-test fields, matching the reads
        // below, where AdjustId and AdjustDate come ahead of EndtestId.
        ms.Write(AdjustId);
        ms.Write(AdjustDate);
        ms.Write(EndtestId);
        ms.Write(EndtestDate);
        ms.Write((byte)Flags);
        return ms.ToArray();
    }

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
        this.AdjustId = ms.ReadBYTE();
        this.AdjustDate = ms.ReadDateTime();
        this.EndtestId = ms.ReadBYTE();
        this.EndtestDate = ms.ReadDateTime();
        // Flags is one byte, and the cast to FactoryFlags_Probe keeps any value, including bits
        // the enum does not name.
        this.Flags = (FactoryFlags_Probe)ms.ReadBYTE();
    }
}

using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory;

/// <summary>
/// TCD factory record. The adjust block comes before the end test block, as in the other probe
/// and mini logger layouts, and the flags and cable length bytes follow them.
/// </summary>
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.TCD, 1)]
public class FactoryData_TCD : FactoryData, IFactoryData_AdjustInfo, IFactoryData_HCD_IDFlags, IDeserializeReadAnswer, ISerializeWriteParameter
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

    public byte AdjustId { get; set; }
    public DateTime AdjustDate { get; set; }

    public FactoryFlags_HCD_IC Flags { get; set; }
    public byte CableLength { get; set; }

    /// <summary>
    /// AdjustId and AdjustDate are written before EndtestId and EndtestDate, the order the reader
    /// takes them in.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        //Device Group
        stream.Write((byte)DeviceType);
        stream.Write(PCBNumber);
        stream.Write(PCBVersion);
        stream.Write(Serial);

        stream.Write(RPCId);
        stream.Write(RPCDate);

        stream.Write(HWTestId);
        stream.Write(HWTestDate);

        stream.Write(AdjustId);
        stream.Write(AdjustDate);

        stream.Write(EndtestId);
        stream.Write(EndtestDate);

        // Flags are sent as a single byte, so only flag values that fit in one byte survive the
        // cast.
        stream.Write((byte)Flags);
        stream.Write(CableLength);

        return stream.ToArray();
    }

    /// <summary>
    /// Reads adjust first and end test second, matching this class's own writer and the other
    /// layouts.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        //Device Group
        DeviceType = (DeviceType)stream.ReadBYTE();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        Serial = stream.ReadUInt();

        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();

        HWTestId = stream.ReadBYTE();
        HWTestDate = stream.ReadDateTime();

        AdjustId = stream.ReadBYTE();
        AdjustDate = stream.ReadDateTime();

        EndtestId = stream.ReadBYTE();
        EndtestDate = stream.ReadDateTime();

        // The byte is cast back to the flags type without any check, so undefined bits are kept as
        // they are.
        Flags = (FactoryFlags_HCD_IC)stream.ReadBYTE();
        CableLength = stream.ReadBYTE();
    }
}

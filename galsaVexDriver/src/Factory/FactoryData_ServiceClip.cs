/*
 * Service clip factory record that does not derive from FactoryData and implements only the read
 * and write conversion interfaces, so its properties are plain rather than overrides. The layout
 * is the device group, then the RPC and hardware test id/date pairs, then a long production id and
 * two booleans. There is no adjust or end test block. Both methods walk this order and must be
 * changed together. The class is tagged ClassNiceName("Factory") and bound to Modbus factory
 * commands and firmware id ServiceClip with value 1.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory;

[ClassNiceName("Factory")]
[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdFactoryIdIdentify(FirmwareID.ServiceClip, 1)]
public class FactoryData_ServiceClip : IDeserializeReadAnswer, ISerializeWriteParameter
{
    public DeviceType DeviceType { get; set; }
    public ushort PCBNumber { get; set; }
    public ushort PCBVersion { get; set; }
    public uint Serial { get; set; }

    public byte RPCId { get; set; }
    public DateTime RPCDate { get; set; }

    public byte HWTestId { get; set; }
    public DateTime HWTestDate { get; set; }

    /// <summary>
    /// Written with the long overload and read with ReadLong, right after the hardware test date.
    /// </summary>
    public long GpvProductionId { get; set; }
    public bool EnableDisplay { get; set; }
    public bool EnableRs485 { get; set; }


    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        stream.Write((byte)DeviceType);
        stream.Write(PCBNumber);
        stream.Write(PCBVersion);
        stream.Write(Serial);

        stream.Write(RPCId);
        stream.Write(RPCDate);

        stream.Write(HWTestId);
        stream.Write(HWTestDate);

        stream.Write(GpvProductionId);
        // The two flags are read back with ReadBool in this same order, display first and RS485
        // second.
        stream.Write(EnableDisplay);
        stream.Write(EnableRs485);

        return stream.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        DeviceType = (DeviceType)stream.ReadBYTE();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        Serial = stream.ReadUInt();

        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();

        HWTestId = stream.ReadBYTE();
        HWTestDate = stream.ReadDateTime();

        GpvProductionId = stream.ReadLong();
        EnableDisplay = stream.ReadBool();
        EnableRs485 = stream.ReadBool();
    }
}

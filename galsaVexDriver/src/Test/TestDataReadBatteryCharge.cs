/*
 * Reads battery capacity from LAN loggers and from the RF loggers listed, using the Modbus test
 * command. The request is only the command byte, and the answer holds two unsigned integers.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Query battery charge
/// </summary>
[ClassNiceName("Test: Read battery charge")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadBatteryCharge : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadBatteryCharge;

    public uint TotalCapacity { get; set; }

    public uint UsedCapacity { get; set; }
}

/// <summary>
/// Query battery charge
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
public class TestDataReadBatteryCharge_LanDevices : TestDataReadBatteryCharge, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // Total capacity is read first and used capacity second. Both are stored as sent, with no
        // check that used stays within total.
        TotalCapacity = ms.ReadUInt();
        UsedCapacity = ms.ReadUInt();
    }
}

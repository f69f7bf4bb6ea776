/*
 * Queries the battery level from LAN loggers and from the RF loggers listed, using the Modbus test
 * command. The read parameter is only the command byte, and the answer's first byte becomes
 * Battery.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Query battery from the device
/// </summary>
[ClassNiceName("Test: Read battery")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadBattery : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadBattery;

    /// <summary>
    /// The battery charge level
    /// </summary>
    public byte Battery { get; set; }
}

/// <summary>
/// Query battery from the device
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadBattery_LanDevices : TestDataReadBattery, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // Only the first answer byte is used and any later bytes are ignored. Unlike the
        // adjust-data reads, no leading byte is skipped here.
        Battery = ms.ReadBYTE();
    }
}

/*
 * Runs the same battery capacity query as the Modbus variant, but sends it to RF loggers through
 * the RF test command set. The request is the RF command byte alone.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Query battery charge
/// </summary>
[ClassNiceName("Test: Read battery charge")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadBatteryChargeRf : TestDataRf
{
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadBatteryCharge;

    public uint TotalCapacity { get; set; }

    public uint UsedCapacity { get; set; }
}

/// <summary>
/// Query battery charge
/// </summary>
[FirmwareIdIdentify(FirmwareID.RfLogger), FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadBatteryCharge_RfDevices : TestDataReadBatteryChargeRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // The answer layout matches the Modbus variant: total capacity, then used capacity, each
        // read as an unsigned integer.
        TotalCapacity = ms.ReadUInt();
        UsedCapacity = ms.ReadUInt();
    }
}

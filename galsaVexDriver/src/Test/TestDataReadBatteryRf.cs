using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Query the 6V battery status from the RF module
/// </summary>
[ClassNiceName("Test: Read battery")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadBatteryRf : TestDataRf
{
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadBattery;

    /// <summary>
    /// Battery state low, warning, good or fully charged
    /// </summary>
    public byte Battery { get; set; }
}

/// <summary>
/// Query the battery 
/// </summary>
[FirmwareIdIdentify(FirmwareID.RfLogger), FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadBattery_RfDevices : TestDataReadBatteryRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    /// <summary>
    /// The request is the RF test command byte alone.
    /// </summary>
    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }

    /// <summary>
    /// Only the first byte is taken as the battery state; further bytes are ignored.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        Battery = ms.ReadBYTE();
    }
}

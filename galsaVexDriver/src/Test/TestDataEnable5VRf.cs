using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Test if the 5V voltage on RF display is within range
/// </summary>
[ClassNiceName("Test: Enable 5V")]
[RfWriteCommand(RfCommand.Test)]
public abstract class TestDataEnable5VRf : TestDataRf
{
    /// <summary>
    /// This uses the RF test command set rather than the Modbus one, because it goes out over the
    /// radio link.
    /// </summary>
    public override TestCommand_Rf TestCommand => TestCommand_Rf.Enable5V;
}

/// <summary>
/// Test if the 5V voltage on RF display is within range
/// </summary>
[FirmwareIdIdentify(FirmwareID.RfLogger)]
public class TestDataEnable5V_RfDevices : TestDataEnable5VRf, ISerializeWriteParameter
{
    /// <summary>
    /// The payload is the single RF test command byte.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}

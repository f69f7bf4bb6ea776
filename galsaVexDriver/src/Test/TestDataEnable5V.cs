using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Test if the 5V voltage on LAN loggers is within range
/// </summary>
[ClassNiceName("Test: Enable 5V")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataEnable5V : TestData
{
    /// <summary>
    /// This is the command sent by every derived variant; subclasses only decide how it is framed.
    /// </summary>
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.Enable5V;
}

/// <summary>
/// Test if the 5V voltage on LAN/RF loggers is within range
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanLogger), FirmwareIdIdentify(FirmwareID.LanLoggerD), FirmwareIdIdentify(FirmwareID.RfLogger)]
public class TestDataEnable5V_Logger : TestDataEnable5V, ISerializeWriteParameter
{
    /// <summary>
    /// The write payload is the command byte alone.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}

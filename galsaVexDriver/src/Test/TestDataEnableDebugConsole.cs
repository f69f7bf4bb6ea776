using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// On RF in test mode enables logging to the serial debug port
/// </summary>
[ClassNiceName("Test: Enable Debug console")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataEnableDebugConsole : TestData
{
    /// <summary>
    /// This is the command byte for all RF device variants below; enabling the console needs no
    /// parameters.
    /// </summary>
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.EnableDebugConsole;
}

/// <summary>
/// On RF display in test mode enables serial debug port logging 
/// </summary>
[FirmwareIdIdentify(FirmwareID.RfLogger), FirmwareIdIdentify(FirmwareID.RfDisplay), FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataEnableDebugConsole_RfDevices : TestDataEnableDebugConsole, ISerializeWriteParameter
{
    /// <summary>
    /// The payload is only the command byte, so nothing selects where logging goes.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}

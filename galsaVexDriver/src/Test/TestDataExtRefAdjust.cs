/*
 * Sends the external reference adjustment test to devices identified as Clip_CO2. The write
 * parameter is only the command byte, and the class reads no answer back.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Start an external reference adjustment on the device
/// </summary>
[ClassNiceName("Test: External Reference Adjust")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataExtRefAdjust : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ExternalRefAdjust;
}

[FirmwareIdIdentify(FirmwareID.Clip_CO2)]
public class TestDataExtRefAdjust_Probe : TestDataExtRefAdjust, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}

/*
 * Sends output calibration data to HF3A and HF32A probes. The message is the command byte, then
 * the operation, output, range, setpoint and measured value, and nothing is read back.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

[ClassNiceName("Test: Set output calibration data")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataOutputCalibrationData : TestData
{
    private const byte OutputCalibrationDataTestNumber = 58;

    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadKeyStates;

    public DacNumber Output { get; set; }
    public OutputRange Range { get; set; }
    public OutputCalibrationOperation Operation { get; set; } = OutputCalibrationOperation.Write;
    public float Setpoint { get; set; }
    public float MeasuredValue { get; set; }
}

[FirmwareIdIdentify(FirmwareID.HF3A), FirmwareIdIdentify(FirmwareID.HF32A)]
public class TestDataOutputCalibrationData_HF3A : TestDataOutputCalibrationData, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        // Operation goes before Output in the message although it is declared after it. It is
        // Write unless it is changed.
        data.Write((byte)Operation);
        data.Write((byte)Output);
        data.Write((byte)Range);
        data.Write(Setpoint);
        data.Write(MeasuredValue);
        return data.ToArray();
    }
}

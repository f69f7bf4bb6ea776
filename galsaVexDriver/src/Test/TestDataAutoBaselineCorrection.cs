/*
 * Defines two parameterless CO2 tests, auto baseline correction and background adjustment, each
 * sent as a Modbus write of the Test command. Each abstract base fixes the test command, and its
 * Clip_CO2 probe subclass turns that into a one-byte payload. Neither parses an answer, so a
 * caller only gets the transfer status back.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    /// <summary>
    /// Automatic base level correction
    /// </summary>
    [ClassNiceName("Test: CO2 Auto Baseline Correction")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataAutoBaselineCorrection : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.AutoBaselineCorrection;
    }

    /// <summary />
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
    public class TestDataAutoBaselineCorrection_Probe : TestDataAutoBaselineCorrection, ISerializeWriteParameter
    {
        public Byte[] SerializeWriteParameter()
        {
            // The payload is exactly one byte, the AutoBaselineCorrection enum value cast to byte.
            return new[] { (byte)TestCommand };
        }
    }

    /// <summary>
    /// CO2 background adjustment
    /// </summary>
    [ClassNiceName("Test: CO2 Background Adjust")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataBackgroundAdjust : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.BackgroundAdjust;
    }

    /// <summary />
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
    public class TestDataBackgroundAdjust_Probe : TestDataBackgroundAdjust, ISerializeWriteParameter
    {
        public Byte[] SerializeWriteParameter()
        {
            return new[] { (byte)TestCommand };
        }
    }
}

/*
 * Zero-adjust test command for Clip_CO2 probes, which carries no parameters besides the command
 * byte.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: CO2 Zero Adjust")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataZeroAdjust : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand =>
            Enums.TestCommand_Modbus.ZeroAdjust;
    }

    [FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
    public class TestDataZeroAdjust_Probe : TestDataZeroAdjust, ISerializeWriteParameter
    {
        /// <summary>
        /// The payload is a single byte holding the ZeroAdjust test command.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            return new[] { (byte)TestCommand };
        }
    }
}

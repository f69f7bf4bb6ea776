/*
 * Describes a test-command read of three unsigned 16-bit frequency and step settings, tied to the
 * ReadDacFrequencyConfig core business test command.
 */
using galsaVex.Enums;
using galsaVex.Attributes;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: DAC Frequency Config read")]
    [ModbusReadCmdAttribute(ModBusCommand.Test)]
    public abstract class TestDataReadDacFrequencyConfig_Base : TestDataCoreBusiness
    {
        /// <summary>
        /// Fixed per class, so every subclass reports the same test command.
        /// </summary>
        public override TestCommand_Modbus_CoreBusiness TestCommand => TestCommand_Modbus_CoreBusiness.ReadDacFrequencyConfig;


        public ushort ChargePumpFrequency { get; set; }
        public ushort AnalogOutputFrequency { get; set; }

        public ushort AnalogOutputStepSize { get; set; }

       
    }
}

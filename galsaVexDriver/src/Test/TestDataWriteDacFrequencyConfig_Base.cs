/*
 * Abstract Modbus Test write request that selects WriteDacFrequencyConfig. It holds the two
 * unsigned 16-bit frequencies that firmware-specific subclasses put into the write frame.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName ("Test: DAC Frequency Config write")]
    [ModbusWriteCmd (ModBusCommand.Test)]
    public abstract class TestDataWriteDacFrequencyConfig_Base : TestDataCoreBusiness
    {
        public override TestCommand_Modbus_CoreBusiness TestCommand => TestCommand_Modbus_CoreBusiness.WriteDacFrequencyConfig;

        public ushort ChargePumpFrequency { get; set; }
        public ushort AnalogOutputFrequency { get; set; }
    }
}

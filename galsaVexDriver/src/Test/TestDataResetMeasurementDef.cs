/*
 * Abstract Modbus Test write request whose test command is SetDefaultMeasurementDef; it carries no
 * data beyond the command.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName ("Test: Reset to default Meas. Def")]
    [ModbusWriteCmd (ModBusCommand.Test)]
    public abstract class TestDataResetMeasurementDef : TestDataCoreBusiness
    {
        public override TestCommand_Modbus_CoreBusiness TestCommand => TestCommand_Modbus_CoreBusiness.SetDefaultMeasurementDef;
    }
}

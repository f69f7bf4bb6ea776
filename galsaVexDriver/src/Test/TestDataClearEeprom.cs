/*
 * Defines the clear-EEPROM test for the Modbus Test write command. It has no parameters of its own
 * and fixes TestCommand to ClearEeprom for subclasses to serialize.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Clear Eeprom")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataClearEeprom : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.ClearEeprom; } }

        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the local-log switch test for the Modbus Test write command. It pairs TestCommand
 * EnableLogLocal with a Disable flag that subclasses write after the command byte.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Disable local log")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataDisableLogLocal : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.EnableLogLocal; } }

        public bool Disable { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the delete-event-data test for the Modbus Test write command. The only thing it supplies
 * is TestCommand, which is fixed to DelEventLog.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Delete event data")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataClearEventLog : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.DelEventLog; } }

        #endregion Public properties

        #endregion Properties
    }
}

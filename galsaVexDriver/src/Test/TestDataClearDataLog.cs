/*
 * Defines the delete-log-data test for the Modbus Test write command. It carries no parameters
 * beyond TestCommand, which is fixed to DelLogData.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Delete log data")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataClearDataLog : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.DelLogData; } }

        #endregion Public properties

        #endregion Properties
    }
}

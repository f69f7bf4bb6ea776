/*
 * Defines the clear-flash-page test for the Modbus Test write command. It fixes TestCommand to
 * ClearDataFlash and carries the page number that subclasses put in the payload.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Clear flash page")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataClearDataFlash : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.ClearDataFlash; } }

        public int PageNumber { get; set; }

        #endregion Public properties

        #endregion Properties
    }
}

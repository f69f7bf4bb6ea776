/*
 * Defines the web service sending switch test for the Modbus Test write command. It pairs
 * TestCommand EnableSendToWebService with a Disable flag that subclasses write after the command
 * byte.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Disable send to webservice")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataDisableSendToWebservice : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.EnableSendToWebService; } }

        public bool Disable { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the read that fetches the outcome of a connection setup test through the Modbus Test
 * read command. The result properties have protected setters, so only a subclass that parses the
 * answer fills them.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Connection setup test - get result")]
    [ModbusReadCmd(ModBusCommand.Test)]
    public abstract class TestDataConnectionSetupGetResult : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.TestConnectionSetupGetResult; } }
        public int TestRunId { get; protected set; }
        public bool WifiResult { get; protected set; }
        public bool WebServiceResult { get; protected set; }
        public bool SettingsWritten { get; protected set; }
        #endregion Public properties

        #endregion Properties
    }
}

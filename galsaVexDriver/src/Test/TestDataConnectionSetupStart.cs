/*
 * Defines the start of a connection setup test, sent with the Modbus Test write command. It holds
 * the run id, the Wifi credentials, the web service endpoint and whether settings should be
 * written if the test succeeds. Property initializers give a fresh instance run id 1, the https
 * scheme and port 443.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Connection setup test - start")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataConnectionSetupStart : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.TestConnectionSetupStart; } }
        public int TestRunId { get; set; } = 1;
        public string WifiSSID { get; set; } = "?";
        public string WifiPassword { get; set; } = "?";
        public Enums.WebServiceScheme WebServiceScheme { get; set; } = WebServiceScheme.https;
        public string WebServiceHost { get; set; } = "rms.vendor.example";
        public string WebServiceUrl { get; set; } = "/wService/DeviceService";
        public ushort WebServicePort { get; set; } = 443;
        public bool WriteSettingsIfTestSuccessfull { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

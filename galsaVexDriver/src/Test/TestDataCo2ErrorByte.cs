/*
 * Defines the read of the CO2 error bytes through the Modbus Test read command. It fixes
 * TestCommand to GetCo2ErrorByte and holds the raw bytes that a subclass parses.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Get CO2 Error Byte")]
    [ModbusReadCmd(ModBusCommand.Test)]
    public abstract class TestDataCo2ErrorByte : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand => TestCommand_Modbus.GetCo2ErrorByte;

        public byte[] ErrorBytes { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the read of the CO2 probe's space temperature through the Modbus Test read command. It
 * fixes TestCommand to GetCo2SpaceTemp and holds the float result that a subclass parses.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Get CO2 Space Temperature")]
    [ModbusReadCmd(ModBusCommand.Test)]
    public abstract class TestDataCo2SpaceTemp : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.GetCo2SpaceTemp; } }

        public float Temperature { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

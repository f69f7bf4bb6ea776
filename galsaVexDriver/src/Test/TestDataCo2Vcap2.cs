/*
 * Defines the read of the CO2 VCAP2 value through the Modbus Test read command. It fixes
 * TestCommand to GetCo2VCAP2 and holds the float that a subclass parses.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Get CO2 VCAP2")]
    [ModbusReadCmd(ModBusCommand.Test)]
    public abstract class TestDataCo2Vcap2 : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.GetCo2VCAP2; } }

        public float VCAP2 { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the read of the CO2 VCAP1 value through the Modbus Test read command. It fixes
 * TestCommand to GetCo2VCAP1 and holds the float that a subclass parses.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Get CO2 VCAP1")]
    [ModbusReadCmd(ModBusCommand.Test)]
    public abstract class TestDataCo2Vcap1 : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.GetCo2VCAP1; } }

        public float VCAP1 { get; set; }
        #endregion Public properties

        #endregion Properties
    }
}

/*
 * Defines the HF3 display pattern test for the Modbus Test write command. It shares the
 * SetDisplayTestModeLanD command code with TestDataDisplay but has its own DisplayTest enum. The
 * same byte therefore means a different pattern here: 2 is TestLCDPattern1 rather than
 * TestBacklightOff.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Display")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataDisplayHF3 : TestData
    {
        #region Constants

        private const byte DisplayHF3TestNumber = 41;

        #endregion Constants

        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDisplayTestModeLanD; } }

        public DisplayTest Mode { get; set; }

        #endregion Public properties

        #endregion Properties

        #region Constructors

        public TestDataDisplayHF3()
        {
            // Mode starts as TestLCDClear, value 0.
            this.Mode = DisplayTest.TestLCDClear;
        }

        #endregion Constructors

        #region Other

        #region Enumerations

        public enum DisplayTest : byte
        {
            TestLCDClear = 0,
            TestLCDAllPixel = 1,
            TestLCDPattern1 = 2,
            TestLCDPattern2 = 3,
            TestExit = 4,
        }

        #endregion Enumerations

        #endregion Other
    }
}

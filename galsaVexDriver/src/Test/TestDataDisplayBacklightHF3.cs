/*
 * Defines the display backlight test for HF3-family devices through the Modbus Test write command.
 * TestCommand is fixed to SetDisplayBacklight, and Mode chooses TestBacklightOff, TestBacklight50,
 * TestBacklight100 or TestExit.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Display Backlight")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataDisplayBacklightHF3 : TestData
    {
        #region Constants

        private const byte DisplayBacklightHF3TestNumber = 56;

        #endregion Constants

        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDisplayBacklight; } }

        public DisplayTest Mode { get; set; }

        #endregion Public properties

        #endregion Properties

        #region Constructors

        public TestDataDisplayBacklightHF3()
        {
            // Construction sets Mode to TestBacklightOff, value 0, so an untouched instance
            // requests that mode.
            this.Mode = DisplayTest.TestBacklightOff;
        }

        #endregion Constructors

        #region Other

        #region Enumerations

        /// <summary>
        /// This enum is separate from TestDataDisplay.DisplayTest and numbers its values on its
        /// own.
        /// </summary>
        public enum DisplayTest : byte
        {
            TestBacklightOff = 0,
            TestBacklight50 = 1,
            TestBacklight100 = 2,
            TestExit = 3,
        }

        #endregion Enumerations

        #endregion Other
    }
}

/*
 * Defines the LAN display test for the Modbus Test write command. TestCommand is fixed to
 * SetDisplayTestModeLanD, and Mode selects one of ten backlight or pixel patterns, each sent as
 * its byte value.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Display")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataDisplay : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.SetDisplayTestModeLanD; } }

        public DisplayTest Mode { get; set; }

        #endregion Public properties

        #endregion Properties

        #region Constructors

        public TestDataDisplay()
        {
            // New instances default to TestBacklightWhite, value 0, so an unset Mode requests the
            // white backlight.
            this.Mode = DisplayTest.TestBacklightWhite;
        }

        #endregion Constructors

        #region Other

        #region Enumerations

        /// <summary>
        /// Values run from 0 to 9 and are sent as a single byte, so any new member must fit in a
        /// byte.
        /// </summary>
        public enum DisplayTest : byte
        {
            TestBacklightWhite = 0,
            TestBacklightRed = 1,
            TestBacklightOff = 2,
            TestPosCross = 3,
            TestAllpixelOn = 4,
            TestAllpixelOff = 5,
            TestChassboard = 6,
            TestChassboardInv = 7,
            TestDispayScreen = 8,
            TestDisplayBug = 9,
        }

        #endregion Enumerations

        #endregion Other
    }
}

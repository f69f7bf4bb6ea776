/*
 * Defines the buzzer test for the Modbus Test write command. It fixes TestCommand to TestBuzzer
 * and holds the requested buzzer state, which firmware-specific subclasses serialize.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Buzzer")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataBuzzer : TestData
    {
        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.TestBuzzer; } }

        public BuzzeryTest Mode { get; set; }
        #endregion Public properties

        #endregion Properties

        #region Constructors

        public TestDataBuzzer()
        {
            // A new instance starts with the buzzer off, so sending it without setting Mode
            // requests TestBuzzerOff (value 0).
            this.Mode = BuzzeryTest.TestBuzzerOff;
        }

        #endregion Constructors

        #region Other

        #region Enumerations

        public enum BuzzeryTest : byte
        {
            TestBuzzerOff = 0,
            TestBuzzerOn = 1,
            TestBuzzerBeep = 2,
        }
        #endregion Enumerations

        #endregion Other
    }
}

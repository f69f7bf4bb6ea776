/*
 * Holds the settings for the Blink LED test, which is sent as a Modbus write of the Test command
 * together with a colour mode.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.Test
{
    /// <summary>
    /// Lets the LED of the device blink
    /// </summary>
    [ClassNiceName("Test: Blink LED")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataBlinkLED : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.BlinkLED;

        /// <summary>
        /// Byte-backed so a mode fits in one payload byte, with Off as zero.
        /// </summary>
        public enum BlinkMode : Byte
        {
            Off = 0x00,
            Green = 0x01,
            Orange = 0x02,
            Red = 0x03
        }

        public BlinkMode Mode { get; set; }

        public TestDataBlinkLED()
        {
            // New instances start in Green, so a Mode that is never set does not mean Off.
            Mode = BlinkMode.Green;
        }
    }
}

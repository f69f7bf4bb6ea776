using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Test Screen an wifi logger (HCD) display
/// </summary>
[ClassNiceName("Test: Display")]
[ModbusWriteCmd(ModBusCommand.Test)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataDisplayWifiLogger : TestData, ISerializeWriteParameter
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.SetDisplayTestModeLanD;

    /// <summary>
    /// which test mode for the display
    /// </summary>
    public DisplayTest Mode { get; set; }

    public TestDataDisplayWifiLogger()
    {
        // The default mode clears the display, so a request sent without setting Mode never
        // switches pixels on.
        Mode = DisplayTest.LCDClear;
    }

    /// <summary>
    /// The request is two bytes: the test command, then the display mode. For example, LCDAllPixel
    /// makes the second byte 1 and Exit makes it 4.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        data.Write((byte)Mode);
        return data.ToArray();
    }

    /// <summary>
    /// the display test to carry out
    /// </summary>
    public enum DisplayTest : byte
    {
        /// <summary>
        /// clear display
        /// </summary>
        LCDClear = 0,

        /// <summary>
        /// all pixels on display
        /// </summary>
        LCDAllPixel = 1,

        /// <summary>
        /// exit test mode
        /// </summary>
        Exit = 4
    }
}

/*
 * Transmitter display options: flags for a third line, trend and upside-down view, plus
 * brightness, contrast and decimal format as enums.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Display Settings
    /// </summary>
    public interface IPropertiesData_DisplayTransmitter
        {
        bool DisplayLine3 { get; set; }

        DisplayBrightness DisplayBrightness { get; set; }

        DisplayContrast DisplayContrast { get; set; }

        bool DisplayUpsideDown { get; set; }

        bool DisplayTrend { get; set; }

        DispDecimal DisplayDecimal { get; set; }
        }
}

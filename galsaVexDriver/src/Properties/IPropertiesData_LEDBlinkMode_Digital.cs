/*
 * Uses the property name LEDBlinkMode, but typed as LEDBlinkMode_Digital instead.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// FW2
    /// </summary>
    public interface IPropertiesData_LEDBlinkMode_Digital
    {
        LEDBlinkMode_Digital LEDBlinkMode { get; set; }
    }
}

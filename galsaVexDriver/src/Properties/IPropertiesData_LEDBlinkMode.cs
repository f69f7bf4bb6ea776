/*
 * LED blink behaviour chosen through one LEDBlinkMode enum.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_LEDBlinkMode
    {
        LEDBlinkMode LEDBlinkMode { get; set; }
    }
}

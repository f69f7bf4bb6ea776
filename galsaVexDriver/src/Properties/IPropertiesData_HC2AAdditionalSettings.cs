/*
 * Mixes two strings, a byte device filter, measurement filter, humidity limit flag, low power
 * mode, condensation warning flag, byte adjust interval and float ambient pressure.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HC Probe 2 additional settings
    /// </summary>
    public interface IPropertiesData_HC2AAdditionalSettings
    {
        string DeviceDescription { get; set; }
        string FreeText { get; set; }
        byte DeviceFilter { get; set; }
        MeasurementFilter MeasurementFilter { get; set; }
        bool HumiLimit { get; set; }
        LowPowerMode LowPowerMode { get; set; }
        bool CondensationWarning { get; set; }
        byte ProbeAdjustInterval { get; set; }
        float AmbiPressure { get; set; }
    }
}

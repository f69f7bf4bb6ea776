/*
 * Declares a settings contract of two strings, filter and mode settings, two switches and a float
 * ambient pressure.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_HC2UAdditionalSettings
    {
        /// <summary>
        /// Matches HC2A settings without ProbeAdjustInterval.
        /// </summary>
        string DeviceDescription { get; set; }
        string FreeText { get; set; }
        /// <summary>
        /// DeviceFilter is a raw byte, 0 to 255, kept beside the MeasurementFilter enum.
        /// </summary>
        byte DeviceFilter { get; set; }
        MeasurementFilter MeasurementFilter { get; set; }
        bool HumiLimit { get; set; }
        LowPowerMode LowPowerMode { get; set; }
        bool CondensationWarning { get; set; }
        float AmbiPressure { get; set; }
    }
}

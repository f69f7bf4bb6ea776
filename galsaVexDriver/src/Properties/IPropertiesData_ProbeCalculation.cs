/*
 * Selects the probe calculation through one settable ProbeCalculation enum value.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HC Probe
    /// </summary>
    public interface IPropertiesData_ProbeCalculation
    {
        ProbeCalculation Calculation { get; set; }
    }
}

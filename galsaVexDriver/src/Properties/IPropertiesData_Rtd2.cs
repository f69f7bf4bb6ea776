/*
 * Declares a measurement mode, three float coefficients and simulator settings for a second RTD
 * input.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Rtd2
    {
        /// <summary>
        /// Mirrors Rtd1 for the second sensor.
        /// </summary>
        RTDMeasure Rtd2Measure { get; set; }
        float Rtd2CoefficientA { get; set; }
        float Rtd2CoefficientB { get; set; }
        float Rtd2CoefficientC { get; set; }
        /// <summary>
        /// Simulator2Enable and Simulator2Value are separate members; the type does not tie them
        /// together.
        /// </summary>
        bool Simulator2Enable { get; set; }
        float Simulator2Value { get; set; }
    }
}

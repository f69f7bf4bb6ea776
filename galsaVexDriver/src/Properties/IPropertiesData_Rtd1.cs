/*
 * RTD input 1: measure mode, three float coefficients A to C, and simulator enable and value named
 * as in IPropertiesData_Adc1.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Rtd1
    {
        RTDMeasure Rtd1Measure { get; set; }
        float Rtd1CoefficientA { get; set; }
        float Rtd1CoefficientB { get; set; }
        float Rtd1CoefficientC { get; set; }
        bool Simulator1Enable { get; set; }
        float Simulator1Value { get; set; }
    }
}

/*
 * Two inputs, each with type and low and high scale; names and types match IPropertiesData_Adc1
 * and IPropertiesData_Adc2, so shared implementations satisfy both.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_DualADCInput
    {
        AdcInputType Input1Type { get; set; }
        float Input1ScaleLow { get; set; }
        float Input1ScaleHigh { get; set; }
        AdcInputType Input2Type { get; set; }
        float Input2ScaleLow { get; set; }
        float Input2ScaleHigh { get; set; }
    }
}

/*
 * Input 2 counterpart of IPropertiesData_Adc1: identical types, each name carrying 2 instead of 1.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Adc2
    {
        AdcInputType Input2Type { get; set; }
        float Input2ScaleHigh { get; set; }
        float Input2ScaleLow { get; set; }
        bool Simulator2Enable { get; set; }
        float Simulator2Value { get; set; }
        bool OpenLoopDetection2Enable { get; set; }
        bool OverloadDetection2Enable { get; set; }
        bool UnderloadDetection2Enable { get; set; }
    }
}

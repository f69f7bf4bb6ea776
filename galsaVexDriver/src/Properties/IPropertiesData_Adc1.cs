/*
 * Input 1 settings: input type, high and low scale, simulator enable and value, and flags for open
 * loop, overload and underload detection.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Adc1 
    {
        AdcInputType Input1Type { get; set; }
        float Input1ScaleHigh { get; set; }
        float Input1ScaleLow { get; set; }
        bool Simulator1Enable { get; set; }
        float Simulator1Value { get; set; }
        bool OpenLoopDetection1Enable { get; set; }
        bool OverloadDetection1Enable { get; set; }
        bool UnderloadDetection1Enable { get; set; }
    }
}

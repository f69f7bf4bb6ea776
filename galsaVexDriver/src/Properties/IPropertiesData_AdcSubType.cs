using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADCx Buffered (Allround), ADCx Buffered
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd
    /// </summary>
    public interface IPropertiesData_AdcSubType
    {
        /// <summary>
        /// Sub-type for the ADC, set apart from the factory AdcType.
        /// </summary>
        RfMiniAdcSubType AdcSubType { get; set; }
    }
}

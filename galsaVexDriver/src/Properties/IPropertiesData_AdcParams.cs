namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd
    /// </summary>
    public interface IPropertiesData_AdcParams
    {
        /// <summary>
        /// Min and max are independent; ordering is not enforced.
        /// </summary>
        float AdcMinValue { get; set; }
        float AdcMaxValue { get; set; }
    }
}

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// ADCx Input (Allround)
    /// Rh, ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd, HC FW PT100 (with PT100)
    /// </summary>
    public interface IFactoryData_Adc
    {
        /// <summary>
        /// Byte-sized, so values range from 0 to 255.
        /// </summary>
        byte AdcRShunt { get; set; }
    }
}

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd
    /// </summary>
    public interface IPropertiesData_NTCParams
    {
        /// <summary>
        /// R25 and B constant are used together.
        /// </summary>
        float NTCR25 { get; set; }
        float NTCBConst { get; set; }
    }
}

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd
    /// </summary>
    public interface IPropertiesData_AdcSimulation
    {
        /// <summary>
        /// The value is set apart from its enable flag.
        /// </summary>
        bool AdcSimulationEnable { get; set; }
        float AdcSimulationValue { get; set; }
    }
}

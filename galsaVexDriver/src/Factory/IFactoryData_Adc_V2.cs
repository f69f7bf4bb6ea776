using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// ADC2 Input + Voltage/mA Adapter
    /// ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd, HC FW PT100
    /// </summary>
    public interface IFactoryData_Adc_V2
    {
        /// <summary>
        /// Byte-sized divider setting stored with the ADC type.
        /// </summary>
        byte AdcRDivider { get; set; }
        RfMiniAdcType AdcType { get; set; }
    }
}

using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADC2, ADC3, ADC4, ADC5, FD, FD3, fwAdc2, fwAdc3, fwAdc4, fwFd
    /// </summary>
    public interface IPropertiesData_RfMiniNTCType
    {
        /// <summary>
        /// Same property name as RfMiniNTCType2 with a different enum, so one class cannot
        /// implement both implicitly.
        /// </summary>
        RfMiniNtcType NTCType { get; set; }
    }
}

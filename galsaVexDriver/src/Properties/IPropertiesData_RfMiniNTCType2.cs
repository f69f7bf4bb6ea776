using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// ADCx Input (Allround)
    /// ADC3, ADC4, ADC5, fwAdc3, fwAdc4
    /// </summary>
    public interface IPropertiesData_RfMiniNTCType2
    {
        /// <summary>
        /// Narrower device list than the first NTC type contract.
        /// </summary>
        RfMiniNtcType2 NTCType { get; set; }
    }
}

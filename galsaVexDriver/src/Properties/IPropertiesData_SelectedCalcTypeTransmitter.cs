/*
 * Transmitter calculation selected through one TransmitterCalculation enum value.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SelectedCalcTypeTransmitter
    {
        TransmitterCalculation Calculation { get; set; }
    }
}

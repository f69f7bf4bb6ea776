/*
 * Contract for ADC measurement data: a serial number and an array of ADC values.
 */
namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementDataAdc_Base
    {
        uint Serial { get; set; }
        MeasurementValueAdc[ ] Values { get; }
    }
}

/*
 * Measurement contract with a settable serial and a get-only MeasurementValue array.
 */
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_Base 
    {
        uint Serial{ get; set; }
        MeasurementValue[] Values { get; }
    }
}

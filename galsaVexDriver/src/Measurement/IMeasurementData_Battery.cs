/*
 * Battery state of a measurement held as one settable byte.
 */
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_Battery 
    {
        byte Battery { get; set; }
    }
}

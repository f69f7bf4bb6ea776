/*
 * Adds a settable DeviceType to measurement data.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_DeviceType 
    {
        DeviceType DeviceType { get; set; }
    }
}

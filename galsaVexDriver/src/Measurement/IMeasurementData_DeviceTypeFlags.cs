/*
 * Adds settable DeviceTypeFlags to measurement data.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_DeviceTypeFlags 
    {
        DeviceTypeFlags DeviceTypeFlags{ get; set; }
    }
}

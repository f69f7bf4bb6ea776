/*
 * Adds settable DeviceStatusFlags, named Flags, to measurement data.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement
{
    public interface IMeasurementData_Flags
    {
        DeviceStatusFlags Flags { get; set; }
    }
}

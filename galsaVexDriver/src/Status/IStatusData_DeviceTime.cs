/*
 * Exposes the device clock as a settable DateTime status property.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_DeviceTime
    {
        DateTime DeviceTime { get; set; }
    }
}

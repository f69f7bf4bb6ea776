/*
 * Exposes whether the module is connected, plus an unsigned 16-bit device count.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_SAG
    {
        bool ModuleConnected { get; set; }
        UInt16 DeviceCount { get; set; }
    }
}

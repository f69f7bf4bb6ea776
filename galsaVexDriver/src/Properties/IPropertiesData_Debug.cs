/*
 * Debug properties consist of one settable DeviceStatusFlags value.
 */
using galsaVex.Enums;
using System;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Debug 
    {
        DeviceStatusFlags Flags { get; set; }
    }
}

/*
 * Exposes the powerup time as an unsigned 16-bit status value.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_PowerupTimeShort
    {
        UInt16 PowerupTime { get; set; }
    }
}

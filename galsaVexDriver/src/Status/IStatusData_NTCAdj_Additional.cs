/*
 * Adds a float upper 1k ADC adjustment and two unsigned 16-bit counts to the NTC calibration
 * status.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_NTCAdj_Additional
    {
        float ADCAdjust1kUp { get; set; }
        UInt16 ADCAdjust1kDownCount { get; set; }
        UInt16 ADCAdjust1kUpCount { get; set; }
    }
}

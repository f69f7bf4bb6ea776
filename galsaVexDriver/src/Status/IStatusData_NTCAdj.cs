/*
 * Declares two NTC calibration contracts: one holds float ADC adjustments at named resistances
 * plus an adjust and offset pair for each of two points, and the other holds a single signed
 * 16-bit ADC offset.
 */
using System;
using galsaVex.PlattformImplementations;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_NTCAdj
    {
        float ADCAdjust510k { get; set; }
        float NTCOffsetFactory { get; set; }
        float NTCAdjustPoint1 { get; set; }
        float NTCOffsetPoint1 { get; set; }
        float NTCAdjustPoint2 { get; set; }
        float NTCOffsetPoint2 { get; set; }
        float ADCAdjust1k { get; set; }
        float ADCAdjust30k { get; set; }
    }

    public interface IStatusData_NTCAdjAdcOffset
    {
        Int16 ADCAdjustOffset { get; set; }
    }
}

/*
 * Same member shapes as the factory acquire-adjust base: get-only ValueType and GetAdjustInfo,
 * settable Index, AdjustAcquireDate and RefValue.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireAdjustUser
{
    public interface IAcquireAdjustDataUser_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime AdjustAcquireDate { get; set; }
        float RefValue { get; set; }
    }
}

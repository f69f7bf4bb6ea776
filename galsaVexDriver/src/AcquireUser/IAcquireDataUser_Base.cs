/*
 * Same shape as the factory acquire base: get-only ValueType and GetAdjustInfo, settable Index,
 * AcquireDate and RefValue.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser
{
    public interface IAcquireDataUser_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime AcquireDate { get; set; }
        float RefValue { get; set; }
    }
}

/*
 * Factory acquire-adjust data: ValueType and GetAdjustInfo are get-only, while Index,
 * AdjustAcquireDate and the float RefValue can be set.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireAdjustFactory
{
    public interface IAcquireAdjustDataFactory_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime AdjustAcquireDate { get; set; }
        float RefValue { get; set; }
    }
}

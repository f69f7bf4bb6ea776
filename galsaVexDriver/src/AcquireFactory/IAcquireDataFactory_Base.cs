/*
 * Like the acquire-adjust bases, but its timestamp is named AcquireDate; ValueType and
 * GetAdjustInfo stay get-only.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireFactory
{
    public interface IAcquireDataFactory_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime AcquireDate { get; set; }
        float RefValue { get; set; }
    }
}

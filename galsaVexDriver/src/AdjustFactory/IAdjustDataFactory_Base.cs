/*
 * Factory adjust request: get-only point type and GetAdjustInfo, with a settable Index, AdjustDate
 * and DeleteAcquired flag.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustFactory
{
    public interface IAdjustDataFactory_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        bool DeleteAcquired { get; set; }
        DateTime AdjustDate { get; set; }
    }
}

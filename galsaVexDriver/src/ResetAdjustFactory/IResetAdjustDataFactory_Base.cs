/*
 * Factory adjust reset: get-only point type and GetAdjustInfo, settable Index and ResetDate.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustFactory
{
    public interface IResetAdjustDataFactory_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        byte GetAdjustInfo { get; }
        DateTime ResetDate { get; set; }
    }
}

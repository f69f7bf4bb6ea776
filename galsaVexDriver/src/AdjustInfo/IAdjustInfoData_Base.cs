/*
 * Adjustment state of one measure point: status, factory and user adjust counts, dates and
 * reference arrays, and acquired items. Only ValueType is get-only.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustInfo
{
    public interface IAdjustInfoData_Base
    {
        MeasurePointType ValueType { get; }
        byte Index { get; set; }
        AdjustStatus Status { get; set; }
        byte MaxAcquireCount { get; set; }
        byte FactoryAdjustCount { get; set; }
        byte Factor { get; set; }
        DateTime FactoryAdjustDate { get; set; }
        /// <summary>
        /// Each byte count is its own property, and this contract does not tie it to the matching
        /// array length.
        /// </summary>
        float[] FactoryAdjustRefs { get;set; }
        byte UserAdjustCount { get; set; }
        DateTime UserAdjustDate { get; set; }
        float[] UserAdjustRefs { get; set; }
        byte AcquiredCount { get; set; }
        AcquiredItem[] Acquired { get; set; }
    }
}

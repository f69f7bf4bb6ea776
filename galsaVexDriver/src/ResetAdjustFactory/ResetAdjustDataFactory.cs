/*
 * Common base for factory-adjust reset requests that stamps each instance with its creation time.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustFactory;

public abstract class ResetAdjustDataFactory : IResetAdjustDataFactory_Base {
    public abstract MeasurePointType ValueType { get; }
    public abstract byte Index { get; set; }
    public abstract byte GetAdjustInfo { get; }
    public abstract DateTime ResetDate { get; set; }

    /// <summary>
    /// Assigns through the overridden ResetDate property, so a new instance holds the current UTC
    /// time unless a caller overwrites it.
    /// </summary>
    public ResetAdjustDataFactory() {
        ResetDate = DateTime.UtcNow;
    }
}

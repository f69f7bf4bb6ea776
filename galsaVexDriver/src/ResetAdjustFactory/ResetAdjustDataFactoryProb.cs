/*
 * Abstract bases for Clip and Probe factory resets that fix Index and adjust info at 0.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

public abstract class ResetAdjustDataFactory_Clip : ResetAdjustDataFactory{
    /// <summary>
    /// The setter discards any assignment, so Index always serializes as 0.
    /// </summary>
    public override byte Index { get => 0; set { } }
    public override byte GetAdjustInfo => 0;
    public override DateTime ResetDate { get; set; }
}

public abstract class ResetAdjustDataFactory_Probe : ResetAdjustDataFactory {
    /// <summary>
    /// Same rule as the Clip base: assigned Index values are dropped.
    /// </summary>
    public override byte Index { get => 0; set { } }
    public override byte GetAdjustInfo => 0;
    public override DateTime ResetDate { get; set; }
}

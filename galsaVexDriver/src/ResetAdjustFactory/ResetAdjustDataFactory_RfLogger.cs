/*
 * RF logger base whose Index keeps whatever value the caller sets, unlike the mini-logger, Clip
 * and Probe bases.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

public abstract class ResetAdjustDataFactory_RfLogger : ResetAdjustDataFactoryRf {
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    public override DateTime ResetDate { get; set; }
}

/*
 * RF mini-logger base that drops assigned Index values, so Index and adjust info are always 0.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

public abstract class ResetAdjustDataFactory_RfMiniLogger : ResetAdjustDataFactoryRf {
    public override byte Index { get => 0; set { } }
    public override byte GetAdjustInfo => 0;
    public override DateTime ResetDate { get; set; }
}

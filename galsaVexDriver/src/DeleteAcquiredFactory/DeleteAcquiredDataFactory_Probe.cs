/*
 * Fixes index and adjust info at zero for probe variants. The Index setter ignores assignments, so
 * only DeleteIndex can be set.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactory_Probe : DeleteAcquiredDataFactory
    {
        public override byte Index { get { return 0x00; } set { } }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}

/*
 * Fixes index and adjust info at zero for clip variants. The Index setter ignores assignments, so
 * only DeleteIndex can be set.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactory_Clip : DeleteAcquiredDataFactory
    {
        public override byte Index { get { return 0x00; } set { } }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}

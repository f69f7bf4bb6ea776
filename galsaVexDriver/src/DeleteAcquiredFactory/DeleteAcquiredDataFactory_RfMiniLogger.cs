/*
 * For RF mini-logger variants, index and adjust info are both pinned at zero and assignments to
 * Index are ignored, which leaves DeleteIndex as the only input.
 */
using System;
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactory_RfMiniLogger : DeleteAcquiredDataFactoryRf
    {
        public override byte Index { get { return 0x00; } set { } }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}

/*
 * For RF logger variants, Index stays caller-settable and adjust info is fixed at zero, while the
 * command and timeout come from DeleteAcquiredDataFactoryRf.
 */
using System;
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactory_RfLogger
            : DeleteAcquiredDataFactoryRf
    {
        public override byte Index { get; set; }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}

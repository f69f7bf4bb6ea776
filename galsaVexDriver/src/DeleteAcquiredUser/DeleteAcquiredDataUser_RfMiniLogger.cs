/*
 * Pins index and adjust info at zero for mini-logger user-delete variants. Writes to Index are
 * discarded without error, so DeleteIndex is the only input that takes effect.
 */
using System;
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredUser
{
    public abstract class DeleteAcquiredDataUser_RfMiniLogger : DeleteAcquiredDataUserRf
    {
        public override byte Index { get { return 0x00;  } set { } }
        public override byte GetAdjustInfo { get { return 0x00; } }
        public override byte DeleteIndex { get; set; }
    }
}

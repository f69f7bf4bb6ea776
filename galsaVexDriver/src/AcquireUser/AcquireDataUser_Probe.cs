/*
 * Probe variant of the user acquisition record, the base of the differential pressure class. Index
 * is pinned to 0 with writes discarded, adjust info is 0, and the date and reference value are
 * stored.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireUser
{
    /// <summary>
    /// Adjust data user
    /// </summary>
    public abstract class AcquireDataUser_Probe : AcquireDataUser
    {
        #region Public properties

        public override Byte Index
        {
            get { return 0; }
            set {}
        }

        public override Byte GetAdjustInfo
        {
            get => 0;
        }

        public override DateTime AcquireDate
        {
            get;
            set;
        }

        public override float RefValue
        {
            get;
            set;
        }
        #endregion
    }
}

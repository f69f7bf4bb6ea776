/*
 * Base for user acquisition records. Subclasses supply the measuring point type, index, adjust
 * info, timestamp and reference value, and building any instance stamps AcquireDate with the
 * current UTC time.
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
    public abstract class AcquireDataUser : IAcquireDataUser_Base
    {
        #region Constructor
        public AcquireDataUser()
        {
            // The value goes through the abstract setter, so it lands in whatever storage the
            // derived override provides; the time is UTC, not local.
            AcquireDate = DateTime.UtcNow;
        }
        #endregion

        #region Public properties
        public abstract MeasurePointType ValueType
        {
            get;
        }

        public abstract Byte Index
        {
            get;
            set;
        }

        public abstract Byte GetAdjustInfo
        {
            get;
        }

        public abstract DateTime AcquireDate
        {
            get;
            set;
        }

        public abstract float RefValue
        {
            get;
            set;
        }
        #endregion
    }
}

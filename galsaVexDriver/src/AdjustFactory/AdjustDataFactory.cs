/*
 * Base for factory adjust requests. Subclasses fix the measuring point type and decide whether
 * index, adjust info, delete flag and date are stored or pinned, and every instance starts with
 * AdjustDate set to the current UTC time through the abstract setter.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustFactory
{
    /// <summary>
    /// Adjust data factory base class
    /// </summary>
    public abstract class AdjustDataFactory : IAdjustDataFactory_Base
    {
        #region Constructor
        public AdjustDataFactory()
        {
            AdjustDate = DateTime.UtcNow;
        }
        #endregion


        #region Public properties

        public abstract MeasurePointType ValueType
        {
            get;
        }

        public abstract byte Index
        {
            get;
            set;
        }

        public abstract byte GetAdjustInfo
        {
            get;
        }

        public abstract Boolean DeleteAcquired
        {
            get;
            set;
        }

        public abstract DateTime AdjustDate
        {
            get;
            set;
        }

        #endregion
    }
}

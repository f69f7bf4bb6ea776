/*
 * Fixes the measuring point type of probe acquisition records to differential pressure, while
 * index, adjust info, date and reference value come unchanged from the probe base.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireUser
{
    /// <summary>
    /// Adjust data user diff pressure
    /// </summary>
    public abstract class AcquireDataUserDiffPress_Probe : AcquireDataUser_Probe
    {
        #region Public properties

        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.DiffPressure; }
        }
        #endregion
    }
}

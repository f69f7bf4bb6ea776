/*
 * Adds the RF request values to user acquisition records: every instance reports the Acquire
 * adjust command and a constant 500 ms timeout, neither of which can be set.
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
    public abstract class AcquireDataUserRf : AcquireDataUser
    {
        #region Public properties
        public RfAdjustCommand AdjustCommand
        {
            get { return RfAdjustCommand.Acquire; }
        }

        public UInt16 TimeoutMs
        {
            get => 500;
        }
        #endregion
    }
}

/*
 * Supplies the RF header values for factory adjust requests: the AdjustFactory command and a
 * constant 500 ms timeout. The RF logger and mini-logger subclasses write both at the front of
 * their payloads.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustFactory
{
    /// <summary>
    /// Adjust data factory base class
    /// </summary>
    public abstract class AdjustDataFactoryRf : AdjustDataFactory
    {
        #region Public properties

        public RfAdjustCommand AdjustCommand
        {
            get { return RfAdjustCommand.AdjustFactory; }
        }

        public UInt16 TimeoutMs
        {
            get => 500;
        }

        #endregion
    }
}

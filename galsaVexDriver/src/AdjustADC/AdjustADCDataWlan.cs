/*
 * Abstract shape of the WLAN ADC adjust request: a read-only version byte plus a settable input
 * and reference value. AdjustAdcData_WlanLogger supplies version 1 and serializes all three.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustADC
{
    /// <summary>
    /// Adjust adc data base class
    /// </summary>
    [ClassNiceName("Adjust adc")]
    public abstract class AdjustADCDataWlan
    {
        #region Public properties
        public abstract byte Version
        {
            get;
        }

        public abstract AdjustADCWlanMode Input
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

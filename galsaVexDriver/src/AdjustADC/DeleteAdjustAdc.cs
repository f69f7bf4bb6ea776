/*
 * Abstract shape of a request to delete an ADC adjustment: a read-only version and the input whose
 * adjustment is targeted. DeleteAdjustAdc_WlanLogger implements it.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustADC
{
    /// <summary>
    /// Delete adc adjustment base class
    /// </summary>
    [ClassNiceName("Adjust adc delete")]
    public abstract class DeleteAdjustAdc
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
        #endregion
    }
}

/*
 * Abstract shape of an ADC adjust request: a mode and a reference resistor value, which
 * firmware-specific subclasses implement and turn into a write payload.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AdjustADC
{
    /// <summary>
    /// Adjust adc data base class
    /// </summary>
    [ClassNiceName("Adjust adc")]
    public abstract class AdjustADCData
    {
        #region Public properties
        public abstract AdjustADCMode Mode
        {
            get; set;
        }

        public abstract float RefResistorValue
        {
            get; set;
        }
        #endregion
    }
}

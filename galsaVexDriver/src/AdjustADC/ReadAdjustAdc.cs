/*
 * Abstract shape of the ADC adjustment read back from a device: a version and ten float values. A
 * subclass defines the order these floats take on the wire.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.AdjustADC
{
    /// <summary>
    /// Read adc adjustment base class
    /// </summary>
    [ClassNiceName("Adjust adc read")]
    public abstract class ReadAdjustAdc
    {
        #region Public properties
        public abstract byte Version
        {
            get;
        }

        public abstract float Value68k
        {
            get; set;
        }

        public abstract float Value1M5
        {
            get; set;
        }

        public abstract float Value3k0
        {
            get; set;
        }

        public abstract float OffsetLowVoltage
        {
            get; set;
        }

        /// <summary>
        /// Counts are held as float like the voltages, so every one of the ten values shares the
        /// same float encoding in the WLAN logger layout.
        /// </summary>
        public abstract float AdcLowCounts
        {
            get; set;
        }

        public abstract float AdcLowVoltage
        {
            get; set;
        }

        public abstract float AdcHighCounts
        {
            get; set;
        }

        public abstract float AdcHighVoltage
        {
            get; set;
        }

        public abstract float AdcOffset
        {
            get; set;
        }

        public abstract float AdcM
        {
            get; set;
        }
        #endregion
    }
}

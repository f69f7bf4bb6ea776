/*
 * Describes a device's DAC output configuration: error-value selection, unit system and
 * load-factor flag, plus one OutputSettings per output. Each OutputSettings holds a selection, a
 * range, high and low scaling, and a fixed error value. Concrete firmware classes provide the
 * storage and the parsing.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.GetDacSettings
{
    [ClassNiceName("Get Dac Setting")]
    public abstract class DacSettingData : IDacSettings
    {
        public abstract Enums.ErrorValue FixErrorSelection { get; set; }
        public abstract Enums.UnitType SiImperialSelection { get; set; }
        public abstract bool LoadFactor { get; set; }
        public abstract byte NumberOfValues { get; set; }
        public abstract OutputSettings[] OutputValues { get; set; }
    }

    public class OutputSettings
    {
        public Enums.OutputSelection OutputSelection { get; set; }
        public Enums.OutputRange OutputRange { get; set; }
        public float OutputScalingHigh { get; set; }
        public float OutputScalingLow { get; set; }
        public float OutputFixErrorValue { get; set; }
    }
}

/*
 * DAC settings: error value choice, unit system, a load factor flag, and an OutputSettings array
 * with its count in NumberOfValues.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.GetDacSettings
{
    public interface IDacSettings
    {
        ErrorValue FixErrorSelection { get; set; }
        UnitType SiImperialSelection { get; set; }
        bool LoadFactor { get; set; }
        byte NumberOfValues { get; set; }
        OutputSettings[] OutputValues { get; set; }
    }
}

/*
 * Hardware specs held as four unsigned 16-bit values: startup time, measure duration, current
 * consumption and minimum supply voltage.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_HWSpecs
    {
        ushort StartupTime { get; set; }
        ushort MeasureDuration { get; set; }
        ushort CurrentConsumption { get; set; }
        ushort MinSupplyVoltage { get; set; }
    }
}

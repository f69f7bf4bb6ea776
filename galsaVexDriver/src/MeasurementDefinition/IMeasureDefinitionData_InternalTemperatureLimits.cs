/*
 * Minimum and maximum internal temperature limits, both float.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_InternalTemperatureLimits
    {
        float MinIntTemperatur { get; set; }
        float MaxIntTemperatur { get; set; }
    }
}

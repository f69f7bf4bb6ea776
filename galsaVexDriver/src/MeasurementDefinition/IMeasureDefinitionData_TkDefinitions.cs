/*
 * Three float Tk limits: high temperature, low temperature and a threshold limit.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_TkDefinitions
    {
        float TkLimitHighTemp { get; set; }
        float TkLimitLowTemp { get; set; }
        float TkLimitThreshLimit { get; set; }
    }
}

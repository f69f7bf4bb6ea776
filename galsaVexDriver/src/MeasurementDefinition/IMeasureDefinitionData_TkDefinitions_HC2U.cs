/*
 * Same high and low Tk limits as IMeasureDefinitionData_TkDefinitions, without the threshold
 * limit.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_TkDefinitions_HC2U
    {
        float TkLimitHighTemp { get; set; }
        float TkLimitLowTemp { get; set; }
    }
}

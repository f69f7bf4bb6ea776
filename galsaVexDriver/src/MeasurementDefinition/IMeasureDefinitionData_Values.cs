/*
 * Measure definition values as one settable MeasureDefinitionValue array.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_Values
    {
        MeasureDefinitionValue[] Values { get; set; }
    }
}

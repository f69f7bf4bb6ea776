/*
 * Second value of a measure definition: point type plus float minimum and maximum.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_Value2
    {
        MeasurePointType Value2Type { get; set; }
        float Value2Min { get; set; }
        float Value2Max { get; set; }
    }
}

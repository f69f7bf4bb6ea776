/*
 * First value of a measure definition: its point type and float minimum and maximum.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_Value1
    {
        MeasurePointType Value1Type { get; set; }
        float Value1Min { get; set; }
        float Value1Max { get; set; }
    }
}

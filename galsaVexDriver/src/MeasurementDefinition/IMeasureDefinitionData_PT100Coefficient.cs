/*
 * Three double-precision PT100 coefficients named A, B and C.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_PT100Coefficient
    {
        double PT100CoeffA { get; set; }
        double PT100CoeffB { get; set; }
        double PT100CoeffC { get; set; }
    }
}

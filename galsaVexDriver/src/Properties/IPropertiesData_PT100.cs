/*
 * Same three double PT100 coefficients as IMeasureDefinitionData_PT100Coefficient, held as
 * properties.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_PT100
    {
        double PT100CoeffA { get; set; }
        double PT100CoeffB { get; set; }
        double PT100CoeffC { get; set; }
    }
}

/*
 * Unit choices for humidity, temperature and calculated values, plus a humidity unit string
 * UnitHumi.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_UnitSelection
    {
        string UnitHumi { get; set; }
        UnitType UnitSelectionHumi { get; set; }
        UnitType UnitSelectionTemp { get; set; }
        UnitType UnitSelectionCalc { get; set; }
    }
}

using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_DiffPressFilter
    {
        /// <summary>
        /// Filter setting for differential pressure.
        /// </summary>
        DiffPressFilter DiffPressFilter { get; set; }
    }
}

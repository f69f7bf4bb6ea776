using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_CO2Filter
    {
        /// <summary>
        /// Filter setting for CO2.
        /// </summary>
        CO2Filter CO2Filter { get; set; }
    }
}

using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_CO2SensorRange
    {
        /// <summary>
        /// Same enum as the factory CO2 range.
        /// </summary>
        CO2SensorRange CO2Range { get; set; }
    }
}

/*
 * CO2ABC settings: an enable flag, a float ERC target value, and a byte interval counted in days.
 */
namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_CO2ABC
    {
        bool CO2ABCEnable { get; set; }
        float CO2ERCTargetValue { get; set; }
        byte CO2ABCIntervalDays { get; set; }
    }
}

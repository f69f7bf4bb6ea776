namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_CO2Simulation
    {
        /// <summary>
        /// Value is set apart from its enable flag.
        /// </summary>
        bool CO2SimulationEnable { get; set; }
        float CO2SimulationValue { get; set; }
    }
}

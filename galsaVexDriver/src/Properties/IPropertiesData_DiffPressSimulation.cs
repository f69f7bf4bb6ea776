namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_DiffPressSimulation
    {
        /// <summary>
        /// Value is set apart from its enable flag.
        /// </summary>
        bool DiffPressSimulationEnable { get; set; }
        float DiffPressSimulationValue { get; set; }
    }
}

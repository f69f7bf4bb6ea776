namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IPropertiesData_PressSimulation
    {
        /// <summary>
        /// Value is set apart from its enable flag.
        /// </summary>
        bool PressureSimulationEnable { get; set; }
        float PressureSimulationValue { get; set; }
    }
}

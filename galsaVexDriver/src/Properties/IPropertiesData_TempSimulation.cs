/*
 * Enable flag and float value for simulating temperature.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_TempSimulation
    {
        bool TempSimulationEnable { get; set; }
        float TempSimulationValue { get; set; }
    }
}

/*
 * Enable flag and float value for simulating light.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_LightSimulation
    {
        bool LightSimulationEnable { get; set; }
        float LightSimulationValue { get; set; }
    }
}

/*
 * Enable flag and float value for simulating humidity.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_HumiSimulation
    {
        bool HumiSimulationEnable { get; set; }
        float HumiSimulationValue { get; set; }
    }
}

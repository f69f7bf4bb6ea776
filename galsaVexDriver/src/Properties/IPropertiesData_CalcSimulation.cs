/*
 * Enable flag and float value for simulating the calculated value.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_CalcSimulation
    {
        bool CalcSimulationEnable { get; set; }
        float CalcSimulationValue { get; set; }
    }
}

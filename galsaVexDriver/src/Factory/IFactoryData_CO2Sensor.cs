using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IFactoryData_CO2Sensor
    {
        /// <summary>
        /// Sensor type and range are set together at the factory.
        /// </summary>
        CO2SensorType CO2Sensor { get; set; }
        CO2SensorRange CO2Range { get; set; }
    }
}

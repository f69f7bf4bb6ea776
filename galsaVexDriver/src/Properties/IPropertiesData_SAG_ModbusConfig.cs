/*
 * Extends IPropertiesData_ModbusConfig with a flag for whether the Modbus server is active.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SAG_ModbusConfig : IPropertiesData_ModbusConfig
    {
        bool ModbusServerActive { get; set; }
    }
}

/*
 * Modbus RTU device address held as a single settable byte.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Modbus_RTU 
    {
        byte Address { get; set; }
    }
}

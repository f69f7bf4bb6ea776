/*
 * Modbus byte order for transmitters, typed ModbusFloatOrderTypeTransmitter rather than
 * ModbusFloatOrderType.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_ModbusConfig_Transmitter
    {
        ModbusFloatOrderTypeTransmitter ModbusByteOrder { get; set; }
    }
}

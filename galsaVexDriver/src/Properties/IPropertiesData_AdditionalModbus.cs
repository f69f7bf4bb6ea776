/*
 * Serial Modbus framing: baud rate, parity bit and stop bit, each its own enum.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_AdditionalModbus
    {
        ModbusBaudrate ModbusBaudrate { get; set; }
        ModbusParity ModbusParityBit { get; set; }
        ModbusStopBit ModbusStopBit { get; set; }
    }
}

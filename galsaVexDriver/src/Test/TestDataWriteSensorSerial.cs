/*
 * Abstract Modbus Test write request that selects WriteSensorSerial from TestCommand_Modbus and
 * holds the signed sensor serial number to send.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName ("Test: Write Sensor serial number")]
    [ModbusWriteCmd (ModBusCommand.Test)]
    public abstract class TestDataWriteSensorSerial : TestData
    {
        public override TestCommand_Modbus TestCommand => TestCommand_Modbus.WriteSensorSerial;

        public int SensorSerial { get; set; }
    }
}

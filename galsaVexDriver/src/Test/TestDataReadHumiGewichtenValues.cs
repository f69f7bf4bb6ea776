/*
 * Abstract test request sent with the Modbus Test read command. It selects ReadGewichtenHumiValues
 * and holds the four humidity values that a firmware-specific subclass decodes.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    [ClassNiceName ("Test: Read Humi Gewichten Values")]
    [ModbusReadCmd (ModBusCommand.Test)]
    public abstract class TestDataReadHumiGewichtenValues : TestDataCoreBusiness
    {
        public override TestCommand_Modbus_CoreBusiness TestCommand => TestCommand_Modbus_CoreBusiness.ReadGewichtenHumiValues;

        public ushort HumiCount { get; set; }
        public float HumiRef { get; set; }
        public float HumiGainCalced { get; set; }
        public float HumiY0Calced { get; set; }
    }
}

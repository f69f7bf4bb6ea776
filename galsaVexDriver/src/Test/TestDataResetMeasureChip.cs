/*
 * Declares the Modbus write test that resets the measuring chip, fixing its test command to
 * ResetMeasureChip.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Reset measure chip")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataResetMeasureChip : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ResetMeasureChip;
}

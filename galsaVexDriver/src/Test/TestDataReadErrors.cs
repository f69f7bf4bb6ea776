/*
 * Reads the error state of an HC2A probe through a Modbus test command. The request is the command
 * byte alone, and the answer is split into simulation, alarm, output, probe and DAC error values.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read errors")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadErrors : TestData
{
    private const byte ReadErrorsTestNumber = 57;
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ResetToFactoryDefaults;

    public SimulationError Simulation_Error { get; set; }

    public OutputError Output_Error { get; set; }
    public AlarmValue Alarm_Value { get; set; }

    public ProbeError Probe_Error { get; set; }
    public DacError Dac_Error { get; set; }
}

[FirmwareIdIdentify(FirmwareID.HC2A)]
public class TestDataReadErrors_HC2A : TestDataReadErrors, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // The first answer byte is skipped and not stored.
            items.ReadBYTE();
            // The answer order is simulation, alarm, output, probe, DAC, which differs from the
            // property order. The first two are read with ReadBYTE and the last three with
            // ReadUShort, so reordering these lines shifts every later field.
            this.Simulation_Error = (SimulationError)items.ReadBYTE();
            this.Alarm_Value = (AlarmValue)items.ReadBYTE();
            this.Output_Error = (OutputError)items.ReadUShort();
            this.Probe_Error = (ProbeError)items.ReadUShort();
            this.Dac_Error = (DacError)items.ReadUShort();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)this.TestCommand];
    }
}

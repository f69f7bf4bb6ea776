using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Test Screen an enable device to be connected to a probe simulator (on 12V)
/// </summary>
[ClassNiceName("Test: Probe simulator")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataProbeSimulator : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ProbeSimulator;

    /// <summary>
    /// true to enable digital/analog measurement values, false to turn off
    /// </summary>
    public bool Enable { get; set; }

    /// <summary>
    /// Value to be transmitted as the probe serial if enabled
    /// </summary>
    public uint Serial { get; set; }

    /// <summary>
    /// Count of values provided to transmit to the device
    /// </summary>
    public byte ValueCount { get; set; }

    /// <summary>
    /// The type of value used to transmit to the device for value 1
    /// </summary>
    public MeasurePointType Value1Type { get; set; }

    /// <summary>
    /// Bit flags to apply to the value to be transmitted to the device for value 1
    /// </summary>
    public MeasurePointFlags Value1Flags { get; set; }

    /// <summary>
    /// The value to be transmitted to the device for value 1
    /// </summary>
    public float Value1 { get; set; }

    /// <summary>
    /// Used only for NTC sensors, the type of value to be transmitted to the device for value 2
    /// </summary>
    public MeasurePointType Value2Type { get; set; }

    /// <summary>
    /// Bit flags to apply to the value to be transmitted to the device for value 2
    /// </summary>
    public MeasurePointFlags Value2Flags { get; set; }

    /// <summary>
    /// Used only for NTC sensors, the value to be transmitted to the device for value 2
    /// </summary>
    public float Value2 { get; set; }
}

/// <summary>
/// Test Screen an enable device to be connected to a probe simulator (on 12V)
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
public class TestDataProbeSimulator_LanDevices : TestDataProbeSimulator, ISerializeWriteParameter
{
    /// <summary>
    /// The frame is command, enable, serial, count, then type, flags and value for value 1 and
    /// again for value 2.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        data.Write(Enable);
        data.Write(Serial);
        // ValueCount is sent as given and is not checked against the two value slots.
        data.Write(ValueCount);
        // Types and flags are each narrowed to one byte; enum values above 255 would be cut.
        data.Write((byte)Value1Type);
        data.Write((byte)Value1Flags);
        data.Write(Value1);
        // The value 2 fields are always written, even when ValueCount is 1, so the frame length
        // does not depend on the count.
        data.Write((byte)Value2Type);
        data.Write((byte)Value2Flags);
        data.Write(Value2);
        return data.ToArray();
    }

}

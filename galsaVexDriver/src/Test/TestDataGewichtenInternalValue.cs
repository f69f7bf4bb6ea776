using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Get the Temperature or the Pressure from the device
/// </summary>
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataGewichtenInternalValue : TestData
{
    private const byte GewichtenInternalValueTestNumber = 55;

    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.GewichtenInternalValue;

    /// <summary>
    /// The index used to process the temperature buffer (its always 0 because it's a static variable on the controller)
    /// </summary>
    public byte Index => 0;

    /// <summary>
    /// if true, the temperature or pressure adjustment factors are read from the device, if false the value property on this test is used
    /// </summary>
    public byte GetAdjustInfo => 0;

    /// <summary>
    /// Value is sent as a float after the three single-byte fields.
    /// </summary>
    public float Value { get; set; }
}

/// <summary>
/// Get the internal Temperature from the device
/// </summary>
[ClassNiceName("Test: Gewichten internal temperature")]
[FirmwareIdIdentify(FirmwareID.HC2A), FirmwareIdIdentify(FirmwareID.HF32A), FirmwareIdIdentify(FirmwareID.HF3A)]
[AddTimeout(1000)]
public class TestDataGewichtenInternalTemperature_Probe : TestDataGewichtenInternalValue, ISerializeWriteParameter
{
    /// <summary>
    /// This variant always requests temperature; the value type byte is fixed.
    /// </summary>
    public MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// The layout is command, value type, index, adjust-info flag, then the float Value. Index and
    /// GetAdjustInfo are fixed at 0, so by their own comments the device works from Value rather
    /// than reading stored factors.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        data.Write((byte)ValueType);
        data.Write(Index);
        data.Write(GetAdjustInfo);
        data.Write(Value);
        return data.ToArray();
    }

}

/*
 * Reads ASIC adjustment data from HC2A, HF32A and HF3A probes. The read parameter is just the
 * command byte. The answer is parsed as two count and reference-capacity pairs, followed by the M0
 * and Y0 capacities.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

[ClassNiceName("Test: Get Adjust Asic data")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataGetAdjustAsicData_Base : TestData
{
    private const byte GetAdjustAsicCountsTestNumber = 53;

    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.GetAdjustAsicdata;

    public ushort AsicCounts_0 { get; set; }

    public ushort AsicCounts_1 { get; set; }

    public float RefCap_0 { get; set; }

    public float RefCap_1 { get; set; }

    public float M0Cap { get; set; }

    public float Y0Cap { get; set; }

}

/// <summary>
/// Get asic adjust data
/// </summary>
[FirmwareIdIdentify(FirmwareID.HC2A), FirmwareIdIdentify(FirmwareID.HF32A), FirmwareIdIdentify(FirmwareID.HF3A)]
public class TestDataGetAdjustAsicData : TestDataGetAdjustAsicData_Base, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        return data.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // The first answer byte is read and discarded, so the fields are taken from the second
        // byte on.
        ms.ReadBYTE();
        // Each count is read directly before its matching reference capacity. The stream order is
        // AsicCounts_0, RefCap_0, AsicCounts_1, RefCap_1, which differs from the order the
        // properties are declared in.
        AsicCounts_0 = ms.ReadUShort();
        RefCap_0 = ms.ReadFloat();
        AsicCounts_1 = ms.ReadUShort();
        RefCap_1 = ms.ReadFloat();
        M0Cap = ms.ReadFloat();
        Y0Cap = ms.ReadFloat();
    }
}

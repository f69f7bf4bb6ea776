/*
 * Reads analog output adjustment records from HF5A_Kabel, HC2A, HF32A and HF3A probes. After one
 * skipped byte, the answer gives a DAC count and a range count, then one block per range and DAC.
 * DeserializeReadAnswer turns these into a flat list of DacAdjustData entries, each consuming its
 * bytes from the shared stream in turn.
 */
using System.ComponentModel;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

[ClassNiceName("Test: Get analog adjust data")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataGetAnalogOutput : TestData
{
    private const byte GetAnalogOutputTestNumber = 47;

    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.GetAdjustData;

    public byte DacCount { get; set; }
    public byte RangeCount { get; set; }

    public List<DacAdjustData> AdjustData { get; set; }
}

[FirmwareIdIdentify(FirmwareID.HF5A_Kabel), FirmwareIdIdentify(FirmwareID.HC2A), FirmwareIdIdentify(FirmwareID.HF32A), FirmwareIdIdentify(FirmwareID.HF3A)]
public class TestDataGetAnalogOutput_Hf5aKabel : TestDataGetAnalogOutput, ISerializeReadParameter, IDeserializeReadAnswer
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
        ms.ReadBYTE();
        DacCount = ms.ReadBYTE();
        RangeCount = ms.ReadBYTE();

        AdjustData = new();
        // Entries are added range by range, then DAC by DAC. With RangeCount 2 and DacCount 3, the
        // list holds six entries: DAC 0, 1, 2 for the first range, then DAC 0, 1, 2 for the
        // second. RangeCount 0 leaves the list empty, and DacCount 0 or 1 still yields one entry
        // per range.
        for (int range = 0; range < RangeCount; range++)
        {
            // Only DAC 0 of each range reads a range byte from the stream.
            DacAdjustData tmp = new DacAdjustData(0);
            tmp.Parse(ms);
            AdjustData.Add(tmp);

            for (int dac = 1; dac < DacCount; dac++)
            {
                tmp = new DacAdjustData(dac);
                // Later DACs copy the range from the last added entry, so every entry in a range
                // group shares DAC 0's range.
                tmp.Parse(ms, AdjustData.Last().Range);
                AdjustData.Add(tmp);
            }
        }

    }
}

/// <summary>
/// Holds one adjustment record: the low and high calibration points with their dates, the
/// adjustment date and three factors, all filled by Parse from the caller's stream.
/// </summary>
public class DacAdjustData
{
    public int DacIndex { get; set; }

    public OutputRange Range { get; set; }

    public DateTime AdjustDate { get; set; }

    [Category("Low")] public DateTime LowValueDate { get; set; }
    [Category("Low")] public ushort LowCount { get; set; }
    [Category("Low")] public float LowRef { get; set; }

    [Category("High")] public DateTime HighValueDate { get; set; }
    [Category("High")] public ushort HighCount { get; set; }
    [Category("High")] public float HighRef { get; set; }

    [Category("Factor")] public ushort FactorX0 { get; set; }
    [Category("Factor")] public float FactorY0 { get; set; }
    [Category("Factor")] public float FactorM { get; set; }

    public DacAdjustData(int index)
    {
        DacIndex = index;
    }

    public DacAdjustData()
    {

    }

    public void Parse(MemoryStream ms, OutputRange range)
    {
        Range = range;
        ParseData(ms);
    }

    public void Parse(MemoryStream ms)
    {
        Range = (OutputRange)ms.ReadBYTE();
        ParseData(ms);
    }

    /// <summary>
    /// AdjustDate is read after the high point even though it is declared before it. The stream
    /// order must match this sequence exactly.
    /// </summary>
    void ParseData(MemoryStream ms)
    {
        LowValueDate = ms.ReadDateTime();
        LowCount = ms.ReadUShort();
        LowRef = ms.ReadFloat();
        HighValueDate = ms.ReadDateTime();
        HighCount = ms.ReadUShort();
        HighRef = ms.ReadFloat();
        AdjustDate = ms.ReadDateTime();
        FactorX0 = ms.ReadUShort();
        FactorY0 = ms.ReadFloat();
        FactorM = ms.ReadFloat();
    }
}

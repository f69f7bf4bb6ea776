/*
 * Reads the internal temperature as a float through a Modbus test command. Both variants send only
 * the command byte. The probe variant (HF5A_Kabel, HC2A, HF32A, HF3A) discards the first answer
 * byte before reading the float, while the WifiLogger variant reads the float from the start.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read internal temp")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadInternalTempFloat : TestData
{
    private const byte ReadInternalTempFloatTestNumber = 49;
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadInternalTempFloat;
    public float InternalTemp { get; set; }
}

[FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class TestDataReadInternalTempFloat_HF5A_Kabel : TestDataReadInternalTempFloat, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // Skipping this byte aligns the float. Without it, the float would be read one byte
            // early and give a wrong value.
            items.ReadBYTE();
            this.InternalTemp = items.ReadFloat();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataReadInternalTempFloat_WifiLogger : TestDataReadInternalTempFloat, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // There is no leading byte here, so the float starts at offset 0.
            this.InternalTemp = items.ReadFloat();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

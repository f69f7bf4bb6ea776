/*
 * Reads recorded key changes from WifiLogger devices. The request carries the command byte and
 * MaxWaitMiliseconds, and the answer gives a key count, a change count and a flat array of key
 * values.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read key states")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadKeyStates : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadKeyStates;
    public ushort MaxWaitMiliseconds { get; set; }
    public byte KeyCount { get; protected set; }

    public byte ChangeCount { get; protected set; }
    public byte[] KeyValues { get; protected set; }
}

[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataReadKeyStates_WifiLogger : TestDataReadKeyStates, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        using (MemoryStream items = new MemoryStream())
        {
            items.Write((byte)TestCommand);
            items.Write(MaxWaitMiliseconds);
            return items.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            KeyCount = items.ReadBYTE();
            ChangeCount = items.ReadBYTE();
            // The requested length is the product of the two counts, so 3 keys and 4 changes give
            // 12 bytes. Both counts are bytes, so the product is at most 65025 and fits in an int.
            KeyValues = items.ReadByteArray(KeyCount * ChangeCount);
        }
    }
}

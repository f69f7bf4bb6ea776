/*
 * Reads the state of a device key through a Modbus test command. The request is the command byte,
 * and the first answer byte is mapped onto the KeyPressed enum.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read key")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadKey : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadKey;

    /// <summary>
    /// These numeric values match the byte read from the answer, so they must not be renumbered.
    /// </summary>
    public enum KeyPressed
    {
        NotPressed = 0,
        ShortPressed = 1,
        LongPressed = 2,
    }

    public TestDataReadKey.KeyPressed Key { get; set; }
}

[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanDo)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanDisplay)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadKey_LanDevices : TestDataReadKey, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // A byte other than 0, 1 or 2 is not rejected; it becomes an unnamed KeyPressed value.
            this.Key = (KeyPressed)items.ReadBYTE();
        }
    }
}

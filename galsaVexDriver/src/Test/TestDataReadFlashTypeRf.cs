/*
 * RF counterpart of the flash type test for RfLogger and RfLoggerPT100. It sends the RF test
 * command byte and keeps the first answer byte as FlashType.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

[ClassNiceName($"Test: Read flash type")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadFlashTypeRf : TestDataRf
{
    [XmlIgnore]
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadFlashType;
    public byte FlashType { get; set; }
}
[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadFlashTypeRf_RfDevices : TestDataReadFlashTypeRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // Bytes after the first are left unread, so a longer answer still parses.
            FlashType = items.ReadBYTE();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

/*
 * Reads a block of EEPROM over RF. The abstract class fixes the test command and holds the
 * address, byte count and result. The RfMiniLogger variant turns Address and Length into a request
 * and keeps the raw answer in Data, which stays null until an answer is parsed.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read eeprom")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadEEPROMRf : TestDataRf
{
    [XmlIgnore]
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadEeprom;

    public ushort Address { get; set; }
    public byte Length { get; set; }

    public byte[]? Data { get; set; }
}

[FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
public class TestDataReadEEPROMRf_RfDevices : TestDataReadEEPROMRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        using (MemoryStream items = new MemoryStream())
        {
            // The request is the command byte, then Address, then Length. The fields carry no
            // tags, so changing their order changes the request.
            items.Write((byte)TestCommand);
            items.Write(Address);
            items.Write(Length);
            return items.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // The answer is stored as it arrives, with no check against Length.
        Data = data;
    }
}

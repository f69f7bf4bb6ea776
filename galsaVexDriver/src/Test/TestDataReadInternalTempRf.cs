/*
 * RF version of the internal temperature test for RfLogger and RfLoggerPT100. The RF test command
 * byte is sent alone, and the first answer byte is read as a signed value.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read internal temp")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadInternalTempRf : TestDataRf
{
    [XmlIgnore]
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadInternalTemp;
    public sbyte InternalTemp { get; set; }
}

[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadInternalTempRf_RfDevices : TestDataReadInternalTempRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // Casting to sbyte turns 255 into -1 and 128 into -128.
            this.InternalTemp = (sbyte)items.ReadBYTE();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

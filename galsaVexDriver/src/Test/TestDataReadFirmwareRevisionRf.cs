/*
 * Reads the firmware revision over RF for RfLogger, RfDisplay and RfLoggerPT100. The request is
 * the single RF test command byte, and the whole answer is decoded as UTF-8 text into Revision,
 * unlike the HC2A path, which drops a leading byte.
 */
using System.Text;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read firmware revision")]
[RfReadCommand(RfCommand.Test)]
public abstract class TestDataReadFirmwareRevisionRf : TestDataRf
{
    [XmlIgnore]
    public override TestCommand_Rf TestCommand => TestCommand_Rf.ReadFirmwareRevision;

    public string Revision { get; set; }
}

[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.RfDisplay)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class TestDataReadFirmwareRevision_RfDevices : TestDataReadFirmwareRevisionRf, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        Revision = Encoding.UTF8.GetString(data, 0, data.Length);
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

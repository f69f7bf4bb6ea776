/*
 * Reads a device's firmware revision as text through a Modbus test command. Both variants send
 * only the command byte and differ in how they decode the answer. The LAN, RF and WiFi variant
 * decodes every byte as UTF-8, while the HC2A, HF32A and HF3A variant skips the first byte before
 * decoding. The FirmwareIdIdentify attributes list the firmware each variant is tagged for.
 */
using System.Text;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read firmware revision")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadFirmwareRevision : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadFirmwareRevision;

    public string Revision { get; set; }
}

[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanDisplay)]
[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanDo)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.RfDisplay)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataReadFirmwareRevision_LanDevices : TestDataReadFirmwareRevision, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        // An empty answer gives an empty string.
        Revision = Encoding.UTF8.GetString(data, 0, data.Length);
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class TestDataReadFirmwareRevision_HC2A : TestDataReadFirmwareRevision, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        // Decoding starts at index 1, so a four-byte answer yields a string built from its last
        // three bytes. An empty answer makes the count -1, which GetString rejects with an
        // exception.
        Revision = Encoding.UTF8.GetString(data, 1, data.Length - 1);
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

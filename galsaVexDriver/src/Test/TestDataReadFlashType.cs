/*
 * Reads the flash memory type code through a Modbus test command, from LAN-family devices and from
 * RfLogger and RfLoggerPT100. The request is the command byte alone, and the first answer byte
 * becomes FlashType.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

[ClassNiceName($"Test: Read flash type")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadFlashType : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadFlashType;
    public byte FlashType { get; set; }
}
[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanDo)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanDisplay)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
public class TestDataReadFlashType_LanDevices : TestDataReadFlashType, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // Only the first byte is used and any further bytes are ignored. What happens on an
            // empty answer depends on ReadBYTE.
            FlashType = items.ReadBYTE();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

/*
 * Reads a device's internal temperature as a single signed byte through a Modbus test command. The
 * request holds only the command byte.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read internal temp")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadInternalTemp : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadInternalTemp;
    public sbyte InternalTemp { get; set; }
}

[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
public class TestDataReadInternalTemp_LanDevices : TestDataReadInternalTemp, ISerializeReadParameter, IDeserializeReadAnswer
{
    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            // The raw byte is reinterpreted as signed, so 0xF6 (246) becomes -10 and values run
            // from -128 to 127. No scaling is applied.
            this.InternalTemp = (sbyte)items.ReadBYTE();
        }
    }

    public byte[] SerializeReadParameter()
    {
        return [(byte)TestCommand];
    }
}

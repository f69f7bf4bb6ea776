/*
 * Reads one flash page through a Modbus test command. The LAN and WiFi variant sends the command
 * byte followed by PageNumber and stores the raw answer in Data. DataHex presents those bytes as
 * hex strings.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read flash page")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadFlashPage : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadFlashPage;
    public ushort PageNumber { get; set; }

    public byte[] Data { get; set; }

    /// <summary>
    /// Each byte becomes two uppercase hex digits, so 0x0A gives "0A". A null Data gives an empty
    /// array rather than null, and the array is rebuilt on every read.
    /// </summary>
    public string[] DataHex =>
        this.Data == null ?
        Array.Empty<string>() :
        this.Data.Select(b => b.ToString("X2")).ToArray();
}

[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataReadFlashPage_LanDevices : TestDataReadFlashPage, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        using (MemoryStream items = new MemoryStream())
        {
            items.WriteByte((byte)TestCommand);
            items.Write(PageNumber);
            return items.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        Data = data;
    }
}

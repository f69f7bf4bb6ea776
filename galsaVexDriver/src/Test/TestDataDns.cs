using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Test;

/// <summary>
/// Test the DNS resolution on the device
/// </summary>
[ClassNiceName("Test: DNS Resolution")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataDns : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.TestDns;

    /// <summary>
    /// The address resolved with the primary DNS
    /// </summary>
    public IPAddress PrimaryDnsResult { get; set; }

    /// <summary>
    /// true if the primary DNS result is valid
    /// </summary>
    public bool PrimaryDnsStatus { get; set; }

    /// <summary>
    /// The address resolved with the secondary DNS
    /// </summary>
    public IPAddress SecondaryDnsResult { get; set; }

    /// <summary>
    /// true if the secondary DNS result is valid
    /// </summary>
    public bool SecondaryDnsStatus { get; set; }
}

/// <summary>
/// Test the DNS resolution on LAN devices
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[AddTimeout(4500)]
public class TestDataDns_LanDevices : TestDataDns, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        // The request is only the test command byte, with no parameters.
        return [(byte)TestCommand];
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // Each status comes from a four-byte field. All bits set (uint.MaxValue) marks an
        // unresolved entry, and any other value counts as a resolved address.
        PrimaryDnsStatus = ms.ReadUInt() < uint.MaxValue;
        SecondaryDnsStatus = ms.ReadUInt() < uint.MaxValue;
        // Rewind so the same eight bytes are read again as two IP addresses. The status reads and
        // the address reads share the stream position, so this order must hold.
        ms.Position = 0;
        PrimaryDnsResult = ms.ReadIP();
        SecondaryDnsResult = ms.ReadIP();
    }
}

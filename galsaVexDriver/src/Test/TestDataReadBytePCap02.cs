using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Read a single register byte from the PCap02 chip of the device
/// </summary>
[ClassNiceName("Test: Read PCap02 byte")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadBytePCap02 : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ReadPCap02Byte;

    /// <summary>
    /// The Address of the register to read
    /// </summary>
    public ushort Address { get; set; }

    /// <summary>
    /// The value for the register returned by the device
    /// </summary>
    public byte Data { get; protected set; }
}

/// <summary>
/// Read a PCap02 register byte on HCD LDP devices
/// </summary>
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
public class TestDataReadBytePCap02_HCD_LDP : TestDataReadBytePCap02, ISerializeReadParameter, IDeserializeReadAnswer
{
    public byte[] SerializeReadParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        // The register address follows the command as a two-byte value.
        data.Write(Address);
        return data.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        // The first answer byte is skipped; the register value is the second byte, so the answer
        // needs at least two bytes.
        ms.ReadBYTE();
        Data = ms.ReadBYTE();
    }
}

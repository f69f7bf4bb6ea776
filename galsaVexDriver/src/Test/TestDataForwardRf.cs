/*
 * Runs an RF forwarding test on LAN gateways. The write parameter packs the command byte, the RF
 * channel, the net id and the target address, followed by the raw payload. The answer is split
 * into the replying RF address and its payload bytes.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;

/// <summary>
/// Carry out a RF Gateway test
/// </summary>
[ClassNiceName("Test: Forward RF data")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataForwardRF : TestData
{
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.ForwardRF;

    public byte RfChannel { get; set; }

    public byte RfNetId { get; set; }

    public byte RfAddress { get; set; }

    public byte[] Data { get; set; }

    public byte AnswerRfAddress { get; set; }

    public byte[] AnswerData { get; set; }

    public TestDataForwardRF()
    {
        // The default twelve-byte payload lets a freshly created test be sent without setting
        // Data.
        Data = [1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12];
    }
}

/// <summary>
/// Carry out a RF Gateway test
/// </summary>
[FirmwareIdIdentify(FirmwareID.LanGateway)]
[AddTimeout(11000)]
public class TestDataForwardRF_GateWay : TestDataForwardRF, ISerializeWriteParameter, IDeserializeWriteAnswer
{
    public byte[] SerializeWriteParameter()
    {
        using MemoryStream data = new();
        data.Write((byte)TestCommand);
        data.Write(RfChannel);
        data.Write(RfNetId);
        data.Write(RfAddress);
        // The payload is written without a length prefix, so its size is implied only by the
        // message length. A null Data throws here.
        data.Write(Data, 0, Data.Length);
        return data.ToArray();
    }

    public void DeserializeWriteAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);
        AnswerRfAddress = ms.ReadBYTE();
        // Every byte after the first becomes AnswerData. For a 13-byte answer, the count passed is
        // 13 - 1 = 12.
        AnswerData = ms.ReadByteArray(ms.Length - ms.Position);
    }

}

/*
 * Opening gateway update message: subcommand 1 followed by the number of chunks to expect; the
 * write answer carries an accept flag.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

[ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
public class FirmwareUpdateData_SAG_Init : 
    ISerializeWriteParameter, 
    IDeserializeReadAnswer, 
    IDeserializeWriteAnswer, 
    ISerializeReadParameter
{
    public ushort PartCount { get; set; }
    public bool Status { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using System.IO.MemoryStream ms = new();
        ms.Write((byte)1);
        ms.Write(this.PartCount);
        return ms.ToArray();
    }           

    public void DeserializeReadAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        ms.ReadBYTE(); //readCmd
        this.PartCount = ms.ReadUShort();
    }

    public void DeserializeWriteAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        // FirmwareUpdateData_SAG sends chunks only when this flag is true.
        Status = ms.ReadBool();
    }

    public byte[] SerializeReadParameter()
    {
        using System.IO.MemoryStream ms = new();
        ms.Write(this.Status);
        return ms.ToArray();
    }
}

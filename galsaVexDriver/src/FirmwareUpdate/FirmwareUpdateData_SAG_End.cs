/*
 * Final gateway update message: subcommand 3 with no parameters; the write answer carries an
 * accept flag.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

[ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
public class FirmwareUpdateData_SAG_End : ISerializeWriteParameter, 
    IDeserializeReadAnswer, 
    IDeserializeWriteAnswer , 
    ISerializeReadParameter
{
    public bool Status {get;set;}

    public byte[] SerializeWriteParameter()
    {
        using System.IO.MemoryStream ms = new();
        ms.Write((byte)3);
        return ms.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        // Only the command byte is consumed; no other answer data is kept.
        ms.ReadBYTE(); //readCmd...
    }

    public void DeserializeWriteAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        Status = ms.ReadBool();
    }

    public byte[] SerializeReadParameter()
    {
        using System.IO.MemoryStream ms = new();
        ms.Write(this.Status);
        return ms.ToArray();
    }
}

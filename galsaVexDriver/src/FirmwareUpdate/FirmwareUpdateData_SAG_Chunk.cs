/*
 * Firmware-update chunk message for the gateway: subcommand 2, the part index, then the data; the
 * write answer starts with the device's accept flag.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

[ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
[AddTimeout(1000)]
public class FirmwareUpdateData_SAG_Chunk:
    ISerializeWriteParameter,
    IDeserializeReadAnswer, 
    IDeserializeWriteAnswer, 
    ISerializeReadParameter
{
    public ushort PartIndex { get; set; }
    public byte[] PartData { get; set; }
    public bool Status { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        // Subcommand 2 sits between Init (1) and End (3).
        ms.Write((byte)2);
        ms.Write(this.PartIndex);
        ms.Write(this.PartData);
        return ms.ToArray();
    }   

    public void DeserializeReadAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        ms.ReadBYTE(); //readCmd
        this.PartIndex = ms.ReadUShort();
        // Everything after the command byte and the index becomes the part data.
        this.PartData = ms.ReadByteArray(ms.Length - ms.Position);
    }

    public void DeserializeWriteAnswer(byte[] data)
    {
        using System.IO.MemoryStream ms = new(data);
        // The accept flag is the first value of the write answer and is checked by
        // FirmwareUpdateData_SAG after every chunk.
        Status = ms.ReadBool();
    }

    public byte[] SerializeReadParameter()
    {
        using System.IO.MemoryStream ms = new();
        ms.Write(this.Status);
        return ms.ToArray();
    }
}

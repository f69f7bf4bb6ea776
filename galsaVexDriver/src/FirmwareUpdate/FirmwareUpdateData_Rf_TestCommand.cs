/*
 * RF test command that sends Data as is and stores the whole answer back into Data.
 */
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

public class FirmwareUpdateData_Rf_TestCommand : FirmwareUpdateData_Rf , IDeserializeReadAnswer
{
    public override RfFwUpdateCommand FwUpdateCommand { get => RfFwUpdateCommand.TestCommand; }

    public byte[]? Data { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new(data);
        // Reads every answer byte, so the answer replaces whatever was sent.
        this.Data = ms.ReadByteArray(data.Length);
    }

    public override byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        // Data must be set before serializing; a null Data fails at Data.Length.
        ms.Write(this.Data, 0, this.Data.Length);
        return ms.ToArray();
    }
}

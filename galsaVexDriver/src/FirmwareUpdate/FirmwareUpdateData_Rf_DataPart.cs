/*
 * Carries one numbered chunk of RF firmware data: the outgoing parameters include the data, while
 * the parsed answer holds only the firmware ID and part number.
 */
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

public class FirmwareUpdateData_Rf_DataPart : FirmwareUpdateData_Rf, IDeserializeReadAnswer
{

    public override RfFwUpdateCommand FwUpdateCommand { get => RfFwUpdateCommand.DataPart; }

    public FirmwareID FirmwareId { get; set; }
    public ushort PartNr { get; set; }
    public bool ModeFFFF { get; set; }

    public byte[]? Data { get; set; }

    /// <summary>
    /// Only FirmwareId and PartNr are read from the answer; ModeFFFF and Data keep their values.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new(data);
        this.FirmwareId = (FirmwareID)ms.ReadUShort();
        this.PartNr = ms.ReadUShort();
    }

    /// <summary>
    /// Written in this order: firmware ID, the ModeFFFF flag, the part number, then the raw data if
    /// Data is not null. No command byte is included.
    /// </summary>
    public override byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        ms.Write((ushort)this.FirmwareId);
        ms.Write(this.ModeFFFF);
        ms.Write(this.PartNr);

        if (this.Data != null)
            ms.Write(this.Data, 0, this.Data.Length);

        return ms.ToArray();
    }
}

/*
 * Exchanges RF update sizing: it sends the firmware ID and part count, and reads back the firmware
 * ID and part length.
 */
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

public class FirmwareUpdateData_Rf_UpdateInfo : FirmwareUpdateData_Rf, IDeserializeReadAnswer
{
    public override RfFwUpdateCommand FwUpdateCommand { get => RfFwUpdateCommand.UpdateInfo; }

    public FirmwareID FirmwareId { get; set; }
    public byte PartLength { get; set; }
    public ushort PartCount { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new(data);
        this.FirmwareId = (FirmwareID)ms.ReadUShort();
        // PartCount is not read from the answer, so it keeps the value that was sent.
        this.PartLength = ms.ReadBYTE();
    }

    public override byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        ms.Write((ushort)this.FirmwareId);
        ms.Write(this.PartCount);
        return ms.ToArray();
    }
}

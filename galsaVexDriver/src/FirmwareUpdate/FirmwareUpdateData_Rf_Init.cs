/*
 * Starts an RF firmware update for the firmware ID supplied by each concrete subclass.
 */
using galsaVex.Enums;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

public abstract class FirmwareUpdateData_Rf_Init : FirmwareUpdateData_Rf
{
    public override RfFwUpdateCommand FwUpdateCommand { get => RfFwUpdateCommand.Start; }

    public abstract FirmwareID FirmwareId { get; }

    public override byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        // Unlike the other RF payloads, this one begins with its own command byte, followed by the
        // firmware ID as a ushort.
        ms.Write((byte)this.FwUpdateCommand);
        ms.Write((ushort)this.FirmwareId);
        return ms.ToArray();
    }
}

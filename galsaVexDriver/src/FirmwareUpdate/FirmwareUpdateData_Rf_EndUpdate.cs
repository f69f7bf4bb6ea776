/*
 * Ends an RF firmware update; the command carries no parameter bytes.
 */
using galsaVex.Enums;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;

public class FirmwareUpdateData_Rf_EndUpdate : FirmwareUpdateData_Rf
{

    public override RfFwUpdateCommand FwUpdateCommand { get => RfFwUpdateCommand.EndUpdate; }

    public override byte[] SerializeWriteParameter()
    {
        using MemoryStream ms = new();
        // Always returns an empty array.
        return ms.ToArray();
    }
}

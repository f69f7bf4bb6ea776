/*
 * Base for RF firmware-update payloads: each subclass names its update command and serializes its
 * own parameters.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.FirmwareUpdate;

[ClassNiceName("Firmware update")]
public abstract class FirmwareUpdateData_Rf : ISerializeWriteParameter
{
    public abstract RfFwUpdateCommand FwUpdateCommand { get; }
    public abstract byte[] SerializeWriteParameter();
}

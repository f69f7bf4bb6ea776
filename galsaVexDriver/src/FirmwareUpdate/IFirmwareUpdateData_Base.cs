/*
 * Carries firmware for an update as a file name string and a raw byte array.
 */
namespace galsaVex.Driver.FirmwareUpdate
{
    public interface IFirmwareUpdateData_Base
    {
        string FirmwareFile { get; set; }
        byte[] FirmwareData { get; set; }
    }
}

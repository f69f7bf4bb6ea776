/*
 * Exposes the device type flags as a settable enum status property.
 */
namespace galsaVex.Driver.Status
{
    public interface IStatusData_DeviceTypeFlags
    {
        Enums.DeviceTypeFlags DeviceTypeFlags { get; set; }
    }
}

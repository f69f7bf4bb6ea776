/*
 * Exposes the device MAC as a settable PhysicalAddress from the model namespace.
 */
using galsaVex.Driver.Status;
using galsaVex.Model;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_MAC
    {
        PhysicalAddress MAC { get; set; }
    }

}

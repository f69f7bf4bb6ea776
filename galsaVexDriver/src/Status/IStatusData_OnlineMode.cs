/*
 * Exposes a settable flag that says whether the device is in online mode.
 */
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_OnlineMode
    {
        bool OnlineMode { get; set; }
    }

}

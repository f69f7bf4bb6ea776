/*
 * Exposes one settable float for the battery ADC adjustment, for status data that carries it.
 */
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_BatAdj
    {
        float ADCAdjustBattery { get; set; }
    }
}

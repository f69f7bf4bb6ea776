/*
 * Declares float minimum and maximum values for internal temperature, sensor temperature and
 * sensor humidity, three min and max pairs in all.
 */
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_SensorLimitExceeded
    {
        float MaxTempInternal { get; set; }
        float MinTempInternal { get; set; }
        float MaxTempSensor { get; set; }
        float MinTempSensor { get; set; }
        float MaxHumiSensor { get; set; }
        float MinHumiSensor { get; set; }
    }
}

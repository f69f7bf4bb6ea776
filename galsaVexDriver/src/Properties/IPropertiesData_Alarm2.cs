/*
 * One alarm set: enable flag plus float high, low and hysteresis limits.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Alarm2
    {
        bool Alarm2Enable { get; set; }
        float Alarm2Hi { get; set; }
        float Alarm2Low { get; set; }
        float Alarm2Hysterese { get; set; }
    }
}

/*
 * One alarm set: enable flag plus float high, low and hysteresis limits.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Alarm3
    {
        bool Alarm3Enable { get; set; }
        float Alarm3Hi { get; set; }
        float Alarm3Low { get; set; }
        float Alarm3Hysterese { get; set; }
    }
}

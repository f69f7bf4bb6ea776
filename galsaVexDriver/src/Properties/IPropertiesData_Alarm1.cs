/*
 * Holds three alarm sets, not one, each with an enable flag and float high, low and hysteresis
 * values.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Alarm1
    {
        bool Alarm1Enable { get; set; }
        float Alarm1Hi { get; set; }
        float Alarm1Low { get; set; }
        float Alarm1Hysterese { get; set; }

        /// <summary>
        /// These members match IPropertiesData_Alarm2 and IPropertiesData_Alarm3 by name and type,
        /// so one class implementing all three shares them.
        /// </summary>
        bool Alarm2Enable { get; set; }
        float Alarm2Hi { get; set; }
        float Alarm2Low { get; set; }
        float Alarm2Hysterese { get; set; }

        bool Alarm3Enable { get; set; }
        float Alarm3Hi { get; set; }
        float Alarm3Low { get; set; }
        float Alarm3Hysterese { get; set; }
    }
}

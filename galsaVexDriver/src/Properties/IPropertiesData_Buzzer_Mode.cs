/*
 * Buzzer settings: a byte mode plus separate flags for sounding on warning, alarm and error.
 */
namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// Tcd Buzzer Mode 1
    /// </summary>
    public interface IPropertiesData_Buzzer_Mode
    {
        byte BuzzerMode { get; set; }
        bool BuzzerOnWarning { get; set; }
        bool BuzzerOnAlarm { get; set; }
        bool BuzzerOnError { get; set; }
    }
}

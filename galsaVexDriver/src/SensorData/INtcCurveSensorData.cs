/*
 * An indexed, named NTC curve made of an array of NtcCurveSensorDataEntry items.
 */
namespace galsaVex.Driver.SensorData
{
    public interface INtcCurveSensorData
    {
        byte Index { get; set; }
        string Name { get; set; }
        NtcCurveSensorDataEntry[] Entries { get; set; }
    }
}

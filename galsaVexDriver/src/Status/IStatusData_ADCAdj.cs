/*
 * ADC adjustment status: a factory offset plus two adjust points, each paired with its own offset.
 */
namespace galsaVex.Driver.Status
{
    public interface IStatusData_ADCAdj
    {
        float ADCOffsetFactory { get; set; }
        float ADCAdjustPoint1 { get; set; }
        float ADCOffsetPoint1 { get; set; }
        float ADCAdjustPoint2 { get; set; }
        float ADCOffsetPoint2 { get; set; }
    }
}

/*
 * Output 2: range enum with float low and high scale.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Output2
    {
        OutputRange Output2Range { get; set; }
        float Output2ScaleLow { get; set; }
        float Output2ScaleHi { get; set; }
    }
}

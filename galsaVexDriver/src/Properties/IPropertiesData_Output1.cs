/*
 * Output 1: range enum with float low and high scale.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Output1
    {
        OutputRange Output1Range { get; set; }
        float Output1ScaleLow { get; set; }
        float Output1ScaleHi { get; set; }
    }
}

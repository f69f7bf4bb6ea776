/*
 * Output behaviour: a byte NoOutputChange, the value on error, and flags for load compensation and
 * enabling output.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_OutputSettings
    {
        byte NoOutputChange { get; set; }
        ErrorValue ValueOnError { get; set; }
        bool LoadCompensationEnable { get; set; }
        bool OutputEnable { get; set; }
    }
}

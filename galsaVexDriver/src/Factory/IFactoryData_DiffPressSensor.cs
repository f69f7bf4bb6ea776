/*
 * Pairs the differential pressure sensor type with its range, each stored as an enum value.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IFactoryData_DiffPressSensor
    {
        DiffPressSensorType DiffPressSensor { get; set; }
        DiffPressSensorRange DiffPressRange { get; set; }
    }
}

/*
 * Battery capacity stored as one settable unsigned 16-bit value.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_BatteryCapacity
    {
        ushort BatteryCapacity { get; set; }
    }
}

using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IFactoryData_DeviceTypeFlags
    {
        /// <summary>
        /// Factory-set flags, also reported in measurement data through
        /// IMeasurementData_DeviceTypeFlags.
        /// </summary>
        DeviceTypeFlags DeviceTypeFlags { get; set; }
    }
}

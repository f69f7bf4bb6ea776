using galsaVex.Model;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// HCU CO2, FW2
    /// </summary>
    public interface IFactoryData_MAC
    {
        /// <summary>
        /// Uses the project's own PhysicalAddress type from galsaVex.Model.
        /// </summary>
        PhysicalAddress MAC { get; set; }
    }
}

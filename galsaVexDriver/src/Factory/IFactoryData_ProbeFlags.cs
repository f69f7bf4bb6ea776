using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// HC Probe
    /// </summary>
    public interface IFactoryData_ProbeFlags
    {
        /// <summary>
        /// Probe flag enum, kept apart from FactoryFlags_HCD_IC.
        /// </summary>
        FactoryFlags_Probe Flags { get; set; }
    }
}

using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    /// <summary>
    /// all HCDs
    /// </summary>
    public interface IFactoryData_HCD_IDFlags
    {
        /// <summary>
        /// Uses the HCD flag enum; probes use FactoryFlags_Probe instead.
        /// </summary>
        FactoryFlags_HCD_IC Flags { get; set; }
    }
}

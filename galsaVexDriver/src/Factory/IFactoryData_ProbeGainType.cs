/*
 * Stores a ProbeGainType value under the property name CableLength.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_ProbeGainType
    {
        ProbeGainType CableLength { get; set; }
    }
}

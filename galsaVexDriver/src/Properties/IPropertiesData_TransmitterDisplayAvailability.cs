/*
 * Get-only flag telling whether a transmitter display is available.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_TransmitterDisplayAvailability
    {
        bool DisplayAvailable { get; }
    }
}

/*
 * Get-only flag telling whether an RS485 interface is available.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_TransmitterRS485InterfaceAvailability
    {
        bool RS485Available { get; }
    }
}

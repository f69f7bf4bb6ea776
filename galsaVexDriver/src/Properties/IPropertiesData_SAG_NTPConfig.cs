/*
 * All NTP servers are kept in one settable string.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SAG_NTPConfig
    {
        string NTPServers { get; set; }
    }
}

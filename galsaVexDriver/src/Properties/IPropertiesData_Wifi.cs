/*
 * Property data holding a device serial plus Wi-Fi network name and password.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Wifi
    {
        uint Serial { get; set; }

        string Ssid { get; set; }
        string WifiPassword { get; set; }
    }
}

using galsaVex.Enums;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_Ethernet
    {
        /// <summary>
        /// All addresses use the project's IPAddress type from galsaVex.Model.
        /// </summary>
        TCPFlags TCPFlags { get; set; }
        IPAddress IPAddress { get; set; }
        IPAddress Subnet { get; set; }
        IPAddress Gateway { get; set; }
        IPAddress PrimaryDNS { get; set; }
        IPAddress SecondaryDNS { get; set; }
    }
}

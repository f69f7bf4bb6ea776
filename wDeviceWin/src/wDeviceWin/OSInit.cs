using System.Linq;

namespace wDeviceWin
{
    /// <summary>
    /// Inits the plattform specific implementations
    /// </summary>
    public static class OSInit
    {
        /// <summary>
        /// Call from main in Windows
        /// </summary>
        public static void InitWindows()
        {
            // Must run before any portable code touches OSImpl, otherwise those members are still
            // unset when first used.
            galsaVex.PlattformImplementations.OSImpl.File = new WinFile();
            galsaVex.PlattformImplementations.OSImpl.XMLSerialization = new WinXMLSerialization();
            galsaVex.PlattformImplementations.OSImpl.UdpDiscovery = new WinUDPDiscovery();
        }
    }
}

/*
 * Settable static slots for the platform's file, XML serialization and UDP discovery
 * implementations; each is null until assigned.
 */
using System.IO;

namespace galsaVex.PlattformImplementations
{
    public static class OSImpl
    {
        public static IFile File { get; set; }
 
        public static IXmlSerialization XMLSerialization { get; set; }

        public static IUdpDiscovery UdpDiscovery { get; set; }
    }
}

/*
 * Abstracts UDP discovery on each platform. Answers come back as lists, and the overloads use
 * default timeouts, given send and receive timeouts, or one interface address. WriteConfig takes a
 * single answer object.
 */
using System.Collections.Generic;
using galsaVex.Driver;
using galsaVex.Model;

namespace galsaVex.PlattformImplementations
{
    public interface IUdpDiscovery
    {
        List<UdpDiscoveryAnswer> Discover();
        List<UdpDiscoveryAnswer> Discover(int sendTimeout, int receiveTimeout);
        List<UdpDiscoveryAnswer> DiscoverOnSpecificInterfaceIp(IPAddress interfaceAddr);
        void WriteConfig(UdpDiscoveryAnswer cfg);
    }
}

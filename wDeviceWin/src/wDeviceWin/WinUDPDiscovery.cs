/*
 * Finds devices on the local IPv4 networks and sends them settings over UDP. Each request is a
 * frame built by PellaRa.WriteMessageToStream (command 101 to scan, 103 to write a config). It
 * goes to the limited broadcast address on port 502 from a socket bound to one interface address.
 * Discover scans every usable interface in parallel, and DiscoverOnSpecificInterfaceIp scans only
 * the interface owning a given address; both keep 37-byte replies as UdpDiscoveryAnswer objects.
 * WriteConfig finds its interface through the LocalInterfaceAddres that discovery stored, and
 * awaits no reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using galsaVex.Driver;
using galsaVex.PlattformImplementations;
using galsaVex.PortDriver;

namespace wDeviceWin
{
    class WinUDPDiscovery : IUdpDiscovery
    {
        static readonly int MCPORT = 502;
        static readonly IPAddress MCIP = IPAddress.Parse("224.0.5.128");

        public List<UdpDiscoveryAnswer> Discover()
        {
            // Default scan: no send timeout and 2 s of silence per interface.
            return Discover(0, 2000);
        }

        /// <summary>
        /// A send timeout of 0 waits as long as the send takes; receiveTimeout is the silence that
        /// ends the collection on each interface.
        /// </summary>
        public List<UdpDiscoveryAnswer> Discover(int sendTimeout, int receiveTimeout)
        {
            NetworkInterface[] NICs = NetworkInterface.GetAllNetworkInterfaces();
            List<UdpDiscoveryAnswer> ret = new List<UdpDiscoveryAnswer>();

            // Interfaces run concurrently, so ret is only touched under its lock; an exception
            // during socket setup on any interface leaves Parallel.ForEach as an
            // AggregateException.
            System.Threading.Tasks.Parallel.ForEach(NICs, (iface) =>
            {
                if (iface.NetworkInterfaceType != NetworkInterfaceType.Ethernet && iface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211) return;
                if (iface.OperationalStatus != OperationalStatus.Up) return;
                IPInterfaceProperties iProps = iface.GetIPProperties();
                IPv4InterfaceProperties ipv4Props = iProps.GetIPv4Properties();
                if (ipv4Props == null) return;
                // Only the first IPv4 address of the interface is used, both for binding and as
                // the reported local address.
                UnicastIPAddressInformation info = iProps.UnicastAddresses.Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork).FirstOrDefault();
                if (info == null) return;
                UdpClient udpClient = new UdpClient();
                udpClient.EnableBroadcast = true;
                // The multicast interface option takes the interface index in network byte order,
                // hence HostToNetworkOrder.
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                                                    IPAddress.HostToNetworkOrder(ipv4Props.Index));
                udpClient.JoinMulticastGroup(MCIP, info.Address);
                // Port 0 lets the system choose a free local port on that address.
                udpClient.Client.Bind(new IPEndPoint(info.Address, 0));
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 64);
                byte[] scanCmdFrame = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    PellaRa prot = new PellaRa();
                    prot.WriteMessageToStream(true, 101, new byte[0], ms);
                    scanCmdFrame = ms.ToArray();
                }
                udpClient.Client.SendTimeout = sendTimeout;
                udpClient.Send(scanCmdFrame, scanCmdFrame.Length, new IPEndPoint(IPAddress.Broadcast, MCPORT));
                // Receive throws after receiveTimeout ms of silence, and the catch below turns that
                // into the loop exit.
                udpClient.Client.ReceiveTimeout = receiveTimeout;

                while (true)
                {
                    try
                    {
                        IPEndPoint iep = new IPEndPoint(IPAddress.Any, 0);
                        byte[] frame = udpClient.Receive(ref iep);
                        // CMD(1)+Payload.len(1)+ModbusPropriary(1)+CMD(1)+Payload(31)+CRC(2)
                        if (frame.Length == 1 + 1 + 1 + 1 + 31 + 2)
                        {
                            // Only 37-byte replies are kept; others are ignored and waiting
                            // continues. The 26 bytes copied from offset 11 run to the end of the
                            // frame and are what DeserializeReadAnswer parses.
                            byte[] data = new byte[31 - 5];
                            Array.Copy(frame, 11, data, 0, data.Length);
                            UdpDiscoveryAnswer rslt = new UdpDiscoveryAnswer();
                            // Stored as the library's address type so callers can pass it on to
                            // WriteConfig or DiscoverOnSpecificInterfaceIp.
                            rslt.LocalInterfaceAddres = new galsaVex.Model.IPAddress(info.Address.GetAddressBytes());
                            rslt.DeserializeReadAnswer(data);
                            lock (ret)
                            {
                                ret.Add(rslt);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception ends collection on this interface. Normally that is the
                        // receive timeout, but a reply that makes DeserializeReadAnswer throw also
                        // stops it, and later replies there are lost.
                        break;
                    }
                }
                udpClient.Close();
            });
            return ret;


        }

        /// <summary>
        /// Scans only through the interface whose unicast addresses include interfaceAddr, with a
        /// fixed 2000 ms receive timeout and no multicast setup. Returns an empty list when no up
        /// Ethernet or wireless IPv4 interface has that address.
        /// </summary>
        public List<UdpDiscoveryAnswer> DiscoverOnSpecificInterfaceIp(galsaVex.Model.IPAddress interfaceAddr)
        {
            List <UdpDiscoveryAnswer> ret = new List<UdpDiscoveryAnswer>();
            NetworkInterface iface = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => (i.NetworkInterfaceType == NetworkInterfaceType.Ethernet || i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) 
                    && (i.OperationalStatus == OperationalStatus.Up) 
                    && (i.GetIPProperties().GetIPv4Properties() != null)
                    && (i.GetIPProperties().UnicastAddresses.Any(ua=>Object.Equals(ua.Address,new IPAddress(interfaceAddr.GetAddressBytes())))))
                .FirstOrDefault();
            if(iface != null)
            {
                UdpClient udpClient = new UdpClient();
                udpClient.EnableBroadcast = true;
                udpClient.Client.Bind(new IPEndPoint(new IPAddress(interfaceAddr.GetAddressBytes()), 0));
                byte[] scanCmdFrame = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    PellaRa prot = new PellaRa();
                    prot.WriteMessageToStream(true, 101, new byte[0], ms);
                    scanCmdFrame = ms.ToArray();
                }
                udpClient.Send(scanCmdFrame, scanCmdFrame.Length, new IPEndPoint(IPAddress.Broadcast, MCPORT));
                udpClient.Client.ReceiveTimeout = 2000;

                while (true)
                {
                    try
                    {
                        IPEndPoint iep = new IPEndPoint(IPAddress.Any, 0);
                        byte[] frame = udpClient.Receive(ref iep);
                        // CMD(1)+Payload.len(1)+ModbusPropriary(1)+CMD(1)+Payload(31)+CRC(2)
                        if (frame.Length == 1 + 1 + 1 + 1 + 31 + 2)
                        {
                            byte[] data = new byte[31 - 5];
                            Array.Copy(frame, 11, data, 0, data.Length);
                            UdpDiscoveryAnswer rslt = new UdpDiscoveryAnswer();
                            // The caller's object is stored as given.
                            rslt.LocalInterfaceAddres = interfaceAddr;
                            rslt.DeserializeReadAnswer(data);
                            lock (ret)
                            {
                                ret.Add(rslt);
                            }
                        }
                    }
                    catch
                    {
                        break;
                    }
                }
                udpClient.Close();

            }
            return ret;
        }

        /// <summary>
        /// Sends the config frame once from the interface recorded in cfg and reads nothing back.
        /// Nothing is sent when no up interface still has that address.
        /// </summary>
        public void WriteConfig(UdpDiscoveryAnswer cfg)
        {
            NetworkInterface iface = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => (i.NetworkInterfaceType == NetworkInterfaceType.Ethernet || i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) 
                    && (i.OperationalStatus == OperationalStatus.Up) 
                    && (i.GetIPProperties().GetIPv4Properties() != null)
                    && (i.GetIPProperties().UnicastAddresses.Any(ua=>Object.Equals(ua.Address,new IPAddress(cfg.LocalInterfaceAddres.GetAddressBytes())))))
                .FirstOrDefault();
            if (iface != null)
            {
                UdpClient udpClient = new UdpClient();
                udpClient.EnableBroadcast = true;
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                                                IPAddress.HostToNetworkOrder(iface.GetIPProperties().GetIPv4Properties().Index));
                udpClient.JoinMulticastGroup(MCIP, new IPAddress(cfg.LocalInterfaceAddres.GetAddressBytes()));
                udpClient.Client.Bind(new IPEndPoint(new IPAddress(cfg.LocalInterfaceAddres.GetAddressBytes()), 0));
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 64);
                byte[] scanCmdFrame = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    PellaRa prot = new PellaRa();
                    byte[] payload = cfg.SerializeWriteParameter();
                    prot.WriteMessageToStream(true, 103, payload, ms);
                    scanCmdFrame = ms.ToArray();
                }
                udpClient.Send(scanCmdFrame, scanCmdFrame.Length, new IPEndPoint(IPAddress.Broadcast, MCPORT));
                udpClient.Close();
            }
        }
    }
}

/*
 * Finds devices over UDP and rewrites their network settings by passing each call to the
 * platform-specific UdpDiscovery implementation, and adds a polling wait for a single device on
 * one interface. UdpDiscoveryAnswer carries one device's identity and IP configuration. It parses
 * two reply layouts, one starting with a byte device type and one starting with integer type
 * flags. It serializes back into whichever of the two layouts its fields select, and WriteConfig
 * sends that result.
 */
using System;
using System.Collections.Generic;
using galsaVex.Model;
using galsaVex.Interfaces;
using System.IO;
using System.Threading.Tasks;

namespace galsaVex.Driver
{
    /// <summary>
    /// UDP discovery
    /// </summary>
    public static class UdpDiscovery
    {
        /// <summary>
        /// Calls the platform implementation without any timeout arguments; the overload below
        /// passes explicit send and receive timeouts through unchanged.
        /// </summary>
        public static List<UdpDiscoveryAnswer> Discover()
        {
            return galsaVex.PlattformImplementations.OSImpl.UdpDiscovery.Discover();
        }
        public static List<UdpDiscoveryAnswer> Discover(int sendTimeout, int receiveTimeout)
        {
            return galsaVex.PlattformImplementations.OSImpl.UdpDiscovery.Discover(sendTimeout, receiveTimeout);
        }

        public static List<UdpDiscoveryAnswer> DiscoverOnSpecificInterfaceIp(IPAddress interfaceAddr)
        {
            return galsaVex.PlattformImplementations.OSImpl.UdpDiscovery.DiscoverOnSpecificInterfaceIp(interfaceAddr);
        }
        /// <summary>
        /// Polls about every 100 ms and returns only when exactly one device answers; zero answers
        /// or several answers both keep it waiting. The elapsed-time check runs after the first
        /// attempt, so at least one discovery always happens even with a zero maxWait, and null is
        /// returned once maxWait has passed.
        /// </summary>
        public static UdpDiscoveryAnswer WaitForOneDeviceOnSpecificInterfaceIp(IPAddress interfaceAddr, TimeSpan maxWait)
        {
            // Millisecond start stamp handed to Ticks.TimedOut together with maxWait converted to
            // milliseconds.
            int start = Environment.TickCount;

            do
            {
                List<UdpDiscoveryAnswer> devs = UdpDiscovery.DiscoverOnSpecificInterfaceIp(interfaceAddr);
                if (devs.Count == 1)
                {
                    return devs[0];
                }
                // Blocks the calling thread between attempts.
                Task.Delay(100).Wait();
            } while (!Ticks.TimedOut(start, maxWait.TotalMilliseconds));

            return null;
        }
        public static void WriteConfig(UdpDiscoveryAnswer devCfg)
        {
            galsaVex.PlattformImplementations.OSImpl.UdpDiscovery.WriteConfig(devCfg);
        }

    }

    /// <summary>
    /// UDP discovery answer
    /// </summary>
    public class UdpDiscoveryAnswer : IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public Model.IPAddress LocalInterfaceAddres { get; set; }
        public Enums.DeviceType DeviceID { get; set; }
        public Enums.DeviceTypeFlags DeviceTypeFlags { get; set; }
        public uint Serial { get; set; }
        public bool DHCP { get; set; }
        public Model.IPAddress IP { get; set; }
        public Model.IPAddress SubnetMask { get; set; }
        public Model.IPAddress Gateway { get; set; }
        public Model.IPAddress PrimaryDNS { get; set; }
        public Model.IPAddress SecondaryDNS { get; set; }

        /// <summary>
        /// First reply layout: a byte device type, then serial, DHCP flag and five addresses in the
        /// order IP, mask, gateway, primary DNS, secondary DNS. This layout has no flags, so they
        /// are cleared.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                this.DeviceID = (Enums.DeviceType)stream.ReadBYTE();
                this.DeviceTypeFlags = 0;
                this.Serial = stream.ReadUInt();
                this.DHCP = stream.ReadBool();
                this.IP = stream.ReadIP();
                this.SubnetMask = stream.ReadIP();
                this.Gateway = stream.ReadIP();
                this.PrimaryDNS = stream.ReadIP();
                this.SecondaryDNS = stream.ReadIP();
            }
        }
        /// <summary>
        /// Second reply layout: an integer of type flags takes the place of the byte device type,
        /// so DeviceID is set to Unknown. All following fields match the first layout in the same
        /// order.
        /// </summary>
        public void DeserializeReadAnswerV2(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                this.DeviceID = Enums.DeviceType.Unknown;
                this.DeviceTypeFlags = (Enums.DeviceTypeFlags)stream.ReadInt();
                this.Serial = stream.ReadUInt();
                this.DHCP = stream.ReadBool();
                this.IP = stream.ReadIP();
                this.SubnetMask = stream.ReadIP();
                this.Gateway = stream.ReadIP();
                this.PrimaryDNS = stream.ReadIP();
                this.SecondaryDNS = stream.ReadIP();
            }
        }
        /// <summary>
        /// The leading field picks the layout. A nonzero DeviceID byte, or zero flags, writes the
        /// byte device type. Otherwise the flags are written as Int32. Example: DeviceID byte 0 and
        /// flags 0 give a single zero byte followed by the rest.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                if (((byte)this.DeviceID) > 0 || (this.DeviceTypeFlags == 0))
                {
                    stream.Write((byte)this.DeviceID);
                }
                else
                {
                    stream.Write((Int32)(this.DeviceTypeFlags));
                }
                stream.Write(this.Serial);
                stream.Write(this.DHCP);
                stream.Write(this.IP);
                stream.Write(this.SubnetMask);
                stream.Write(this.Gateway);
                stream.Write(this.PrimaryDNS);
                stream.Write(this.SecondaryDNS);

                // ToArray is taken before the using block disposes the stream.
                return stream.ToArray();
            }
        }

    }

}

/*
 * Async counterpart of Port: a process-wide registry of PortBaseAsync drivers keyed by handle and
 * by a "TypeName_address" string, so repeated opens of one port share a single driver. OpenAsync
 * creates the driver by reflection on first use and awaits its opening. The other calls find the
 * driver by handle and forward to it. Its handle counter is separate from Port's, so the two
 * registries can issue the same number, and a handle only means something in the registry that
 * issued it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace galsaVex.PortDriver
{
    public static class PortAsync
    {
        private static readonly ConcurrentDictionary<int, PortBaseAsync> _driversByHandle = new ConcurrentDictionary<int, PortBaseAsync>();
        private static readonly ConcurrentDictionary<string, PortBaseAsync> _driversByPort = new ConcurrentDictionary<string, PortBaseAsync>();

        public enum OpenResult
        {
            Unknown,
            OK,
            Busy,
            Error
        }

        private static int _handleCounter;

        /// <summary>
        /// Returns the handle when IsOpen is true after the attempt, otherwise -2. The OpenResult
        /// from OpenAsync is not used.
        /// </summary>
        public static async Task<int> OpenAsync(Type portType, string address, int maxWait, CancellationToken cancellationToken)
        {
            var drv = GetInstantiateDriver(portType, address);
            if (!drv.IsOpen)
            {
                await drv.OpenAsync(maxWait, cancellationToken);
            }
            if (drv.IsOpen)
            {
                return drv.Handle;
            }

            return -2;
        }

        /// <summary>
        /// Unknown handles are ignored. The driver is closed with forcedlose set to false.
        /// </summary>
        public static async Task CloseAsync(int hnd, CancellationToken cancellationToken)
        {
            if (_driversByHandle.ContainsKey(hnd))
                await _driversByHandle[hnd].CloseAsync(cancellationToken, false);
        }

        public static void Config(int hnd, string configString)
        {
            if (_driversByHandle.ContainsKey(hnd))
                _driversByHandle[hnd].SetConfig(configString);
        }

        public static async Task WriteAsync(int hnd, byte[] sendBytes, CancellationToken cancellationToken)
        {
            if (_driversByHandle.ContainsKey(hnd))
                await _driversByHandle[hnd].WriteAsync(sendBytes, cancellationToken);
        }

        /// <summary>
        /// An unknown handle yields an empty array rather than an error.
        /// </summary>
        public static async Task<byte[]> ReadAsync(int hnd, int length, int timeout, CancellationToken cancellationToken)
        {
            if (_driversByHandle.ContainsKey(hnd))
                return await _driversByHandle[hnd].ReadAsync(length, timeout, cancellationToken);
            return new byte[0];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown handle.
        /// </summary>
        public static PortBaseAsync GetDriver(int handle)
        {
            return _driversByHandle[handle];
        }

        public static List<string> GetUsedPorts(Type type)
        {
            List<String> addrs = new List<string>();
            lock (_driversByHandle)
            {
                foreach (var port in _driversByHandle.Values)
                {
                    if (port.GetType() == type && port.IsOpen)
                        addrs.Add(port.Address);
                }
            }
            return addrs;
        }

        /// <summary>
        /// Each close is waited on synchronously while the registry lock is held. Ports therefore
        /// close one after another, and the call returns only after all have finished.
        /// </summary>
        public static List<string> CloseAllOpenPorts()
        {
            var rv = new List<string>();
            lock (_driversByHandle)
            {
                foreach (var port in _driversByHandle.Values)
                {
                    if (port.IsOpen)
                    {
                        rv.Add(port.Address);
                        port.CloseAsync(new CancellationToken(), true).GetAwaiter().GetResult();
                    }
                }
            }
            return rv;
        }

        #region private
        /// <summary>
        /// Same double-checked creation as Port: the second lookup under the lock keeps concurrent
        /// opens of one address from creating two drivers.
        /// </summary>
        private static PortBaseAsync GetInstantiateDriver(Type portType, String address)
        {
            var drv = GetExistingDriver(portType, address);

            if (drv == null)
            {
                lock (_driversByHandle)
                {
                    drv = GetExistingDriver(portType, address);
                    if (drv == null)
                    {
                        drv = InstantiateDriver(portType, address);
                        _driversByHandle.TryAdd(drv.Handle, drv);
                        _driversByPort.TryAdd($"{portType.Name}_{address}", drv);
                    }
                }
            }
            return drv;

        }

        private static PortBaseAsync GetExistingDriver(Type portType, String address)
        {
            var portName = $"{portType.Name}_{address}";
            if (_driversByPort.ContainsKey(portName))
            {
                return _driversByPort[portName];
            }
            return null;
        }

        /// <summary>
        /// Handles start at 1. portType must derive from PortBaseAsync and offer a public (int,
        /// string) constructor, because an instance of any other type becomes null here.
        /// </summary>
        private static PortBaseAsync InstantiateDriver(Type portType, String address)
        {
            var nextHandle = Interlocked.Increment(ref _handleCounter);
            return Activator.CreateInstance(portType, new Object[] { nextHandle, address }) as PortBaseAsync;
        }
        #endregion
    }
}

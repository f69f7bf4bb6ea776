/*
 * Keeps a process-wide registry of synchronous PortBase drivers, indexed both by handle and by a
 * "TypeName_address" key, so opening the same type and address twice reuses one driver and one
 * handle. Open creates the driver by reflection on first use and opens it if needed. Close,
 * Config, Write and Read then look the driver up by handle. Drivers stay registered after closing,
 * so a later Open reopens the existing instance. CloseAllOpenPorts also shuts down the
 * asynchronous registry in PortAsync.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace galsaVex.PortDriver
{
    public static class Port
    {
        private static int _HandleCounter = 0;
        private static ConcurrentDictionary<int, PortBase> _DriversByHandle = new ConcurrentDictionary<int, PortBase>();
        private static ConcurrentDictionary<string, PortBase> _DriversByPort = new ConcurrentDictionary<string, PortBase>();

        public enum OpenResult
        {
            Unknown,
            OK,
            Busy,
            Error
        }

        /// <summary>
        /// Success is judged from IsOpen after the attempt, not from the OpenResult that Open
        /// returns. An already open driver is returned as is, and -2 means it could not be opened.
        /// </summary>
        public static int Open(Type portType, string address, int maxWait)
        {
            var drv = GetInstantiateDriver(portType, address);
            if (!drv.IsOpen)
            {
                drv.Open(maxWait);
            }
            if (drv.IsOpen)
            {
                return drv.Handle;
            }
            else
            {
                return -2;
            }
        }

        /// <summary>
        /// Unknown handles are silently ignored here and in Config and Write.
        /// </summary>
        public static void Close(int hnd)
        {
            if (_DriversByHandle.ContainsKey(hnd))
                _DriversByHandle[hnd].Close();
        }
        public static void Config(int hnd, string configString)
        {
            if (_DriversByHandle.ContainsKey(hnd))
                _DriversByHandle[hnd].SetConfig(configString);
        }
        public static void Write(int hnd, byte[] sendBytes)
        {
            if (_DriversByHandle.ContainsKey(hnd))
                _DriversByHandle[hnd].Write(sendBytes);
        }

        /// <summary>
        /// Requests exactly buffer.Length bytes. Returns -1 for an unknown handle, otherwise
        /// whatever the driver's Read returns.
        /// </summary>
        public static int Read(int hnd, ref byte[] buffer, int timeout)
        {
            if (_DriversByHandle.ContainsKey(hnd))
                return _DriversByHandle[hnd].Read((int)buffer.Length, ref buffer, timeout);
            else
                return -1;
        }
        /// <summary>
        /// Unlike the other lookups, an unknown handle throws KeyNotFoundException from the
        /// dictionary indexer.
        /// </summary>
        public static PortBase GetDriver(int handle)
        {
            return _DriversByHandle[handle];
        }

        public static List<string> GetUsedPorts(Type type)
        {
            List<String> addrs = new List<string>();
            lock (_DriversByHandle)
            {
                foreach (var port in _DriversByHandle.Values)
                {
                    if (port.GetType() == type && port.IsOpen)
                        addrs.Add(port.Address);
                }
            }
            return addrs;
        }

        /// <summary>
        /// Closes each open driver with forcedClose set and returns only the addresses closed here,
        /// not those closed by PortAsync.CloseAllOpenPorts.
        /// </summary>
        public static List<string> CloseAllOpenPorts()
        {
            var rv = new List<string>();
            lock (_DriversByHandle)
            {
                foreach (var port in _DriversByHandle.Values)
                {
                    if (port.IsOpen)
                    {
                        rv.Add(port.Address);
                        port.Close(true);
                    }
                }
            }
            PortAsync.CloseAllOpenPorts();
            return rv;
        }

        #region private
        /// <summary>
        /// Double-checked lookup: the second check under the lock keeps concurrent Opens of one
        /// type and address from creating two drivers and two handles.
        /// </summary>
        private static PortBase GetInstantiateDriver(Type portType, String address)
        {
            var drv = GetExistingDriver(portType, address);

            if (drv == null)
            {
                lock (_DriversByHandle)
                {
                    drv = GetExistingDriver(portType, address);
                    if (drv == null)
                    {
                        drv = InstantiateDriver(portType, address);
                        _DriversByHandle.TryAdd(drv.Handle, drv);
                        _DriversByPort.TryAdd($"{portType.Name}_{address}", drv);
                    }
                }
            }
            return drv;

        }

        private static PortBase GetExistingDriver(Type portType, String address)
        {
            var portName = $"{portType.Name}_{address}";
            if (_DriversByPort.ContainsKey(portName))
            {
                return _DriversByPort[portName];
            }
            return null;
        }

        /// <summary>
        /// Handles start at 1. portType must derive from PortBase and have a public constructor
        /// taking (int handle, string address).
        /// </summary>
        private static PortBase InstantiateDriver(Type portType, String address)
        {
            var nextHandle = Interlocked.Increment(ref _HandleCounter);
            return Activator.CreateInstance(portType, new Object[] { nextHandle, address }) as PortBase;
        }
        #endregion
    }
}

/*
 * Core factory record of a device: device type, PCB number and version, 32-bit serial, and id and
 * date pairs for RPC, hardware test and end test.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Driver.Factory
{
    public interface IFactoryData_Base
    {
        DeviceType DeviceType { get; set; }
        ushort PCBNumber { get; set; }
        ushort PCBVersion { get; set; }
        uint Serial { get; set; }
        /// <summary>
        /// Each step keeps a byte id next to its DateTime.
        /// </summary>
        byte RPCId { get; set; }
        DateTime RPCDate { get; set; }
        byte HWTestId { get; set; }
        DateTime HWTestDate { get; set; }
        byte EndtestId { get; set; }
        DateTime EndtestDate { get; set; }
    }
}

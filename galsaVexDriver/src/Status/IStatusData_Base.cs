/*
 * Declares the identity fields of device status data: device type and firmware enums, two unsigned
 * 16-bit numbers and a write-protection flag.
 */
using System;
using galsaVex.Driver.Status;

namespace galsaVex.Driver.Status
{
    public interface IStatusData_Base
    {
        Enums.DeviceType DeviceType { get; set; }
        UInt16 PropertyId { get; set; }
        Enums.FirmwareID FirmwareId { get; set; }
        UInt16 FirmwareVersion { get; set; }
        bool WriteProtected { get; set; }
    }
}

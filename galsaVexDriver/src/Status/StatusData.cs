/*
 * Abstract base for device status records: it declares the header fields every status subclass
 * overrides and fills, and turns the raw firmware version word into display text.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ClassNiceName("Status")]
    public abstract class StatusData : IStatusData_Base
    {
        public abstract Enums.DeviceType DeviceType { get; set; }
        public abstract ushort PropertyId { get; set; }
        public abstract Enums.FirmwareID FirmwareId { get; set; }
        public abstract ushort FirmwareVersion { get; set; }

        /// <summary>
        /// The version word is split into bytes in host byte order, so on a little-endian host
        /// 0x0102 gives v[1]=1 and v[0]=2, which prints as "V1.2".
        /// </summary>
        public string FirmwareVersionString
        {
            get
            {
                var v = BitConverter.GetBytes(FirmwareVersion);
                return $"V{v[1]}.{v[0]}";
            }
        }

        public abstract bool WriteProtected { get; set; }
    }
}

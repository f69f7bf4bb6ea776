/*
 * Decodes the TCD read-status answer into properties, read-only, through DeserializeReadAnswer
 * alone. Its header puts PowerupTime between the firmware version and the two flags, and the
 * answer ends with two single-byte maximum temperatures.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Driver.Properties;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadStatus)]
    [FirmwareIdStatusIdIdentify(Enums.FirmwareID.TCD, 1)]
    public class StatusData_TCD : StatusData, IStatusData_PowerupTimeShort, IDeserializeReadAnswer
    {
        [Parameter(Parameters.DeviceType)]
        public override Enums.DeviceType DeviceType { get; set; }

        [Parameter(Parameters.PropertyId)]
        public override UInt16 PropertyId { get; set; }

        [Parameter(Parameters.FirmwareId)]
        public override Enums.FirmwareID FirmwareId { get; set; }

        [Parameter(Parameters.Firmware)]
        public override UInt16 FirmwareVersion { get; set; }

        [Parameter(Parameters.PowerupTime)]
        public UInt16 PowerupTime { get; set; }

        /// <summary>
        /// OnlineMode is a private field rather than a property, and the class does not implement
        /// IStatusData_OnlineMode, so the value read into it is not exposed through any public
        /// member.
        /// </summary>
        [Parameter(Parameters.OnlineMode)]
        private Boolean OnlineMode;

        [Parameter(Parameters.WriteProtected)]
        public override Boolean WriteProtected { get; set; }

        [Parameter(Parameters.MaxTempSensor)]
        public byte MaxTempSensor { get; set; }

        [Parameter(Parameters.MaxTempInternal)]
        public byte MaxTempInternal { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
            {
                DeviceType = (Enums.DeviceType)stream.ReadBYTE(); // DeviceType 
                PropertyId = stream.ReadUShort(); //PropertyId

                FirmwareId = (Enums.FirmwareID)stream.ReadUShort(); // FirmwareId
                FirmwareVersion = stream.ReadUShort(); // FirmwareVersion

                // PowerupTime sits before the two flags in this answer. Moving this read would
                // shift OnlineMode, WriteProtected and both temperature bytes.
                PowerupTime = stream.ReadUShort();
                OnlineMode = stream.ReadBool(); //OnlineMode
                WriteProtected = stream.ReadBool(); //WriteProtected

                MaxTempSensor = stream.ReadBYTE();
                MaxTempInternal = stream.ReadBYTE();
            }
        }

    }
}

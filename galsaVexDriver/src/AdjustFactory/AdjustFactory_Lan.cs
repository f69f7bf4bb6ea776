/*
 * Stand-alone factory adjust request outside the AdjustDataFactory hierarchy, registered for LAN,
 * RF PT100 and WiFi logger firmwares as a Modbus write. The caller sets ValueType and Index
 * freely, the constructor stamps the UTC date, and SerializeWriteParameter writes type, index,
 * adjust info, delete flag and date.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustFactory
{
    [ClassNiceName("Adjust factory")]
    [ModbusWriteCmd(ModBusCommand.AdjustFactory)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [AddTimeout(3000)]
    public class AdjustFactory_Lan : ISerializeWriteParameter
    {
        #region Public properties
        /// <summary>
        /// Settable here, unlike the subclassed requests where each class fixes its type. One
        /// instance can target Temp or Adc just by assignment.
        /// </summary>
        public MeasurePointType ValueType
        {
            get; set;
        }

        public Byte Index
        {
            get; set;
        }

        public Byte GetAdjustInfo
        {
            get => 0;
        }

        public Boolean DeleteAcquired
        {
            get; set;
        }

        public DateTime AdjustDate
        {
            get; set;
        }
        #endregion

        #region Constructors
        public AdjustFactory_Lan()
        {
            AdjustDate = DateTime.UtcNow;
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // parameter
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }
}

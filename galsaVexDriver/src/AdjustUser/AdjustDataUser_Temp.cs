/*
 * Builds the Modbus temperature adjustment request for the PT100 LAN and RF loggers and the Wifi
 * logger, with an added timeout of 3000. Unlike the clip and probe requests, Index is stored as
 * set, so the caller picks it. The payload writes type, index, info byte 0, delete flag and date
 * in that order.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    [ClassNiceName("Adjust user")]
    [ModbusWriteCmd(ModBusCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [AddTimeout(3000)]
    public class AdjustDataUser_Temp : AdjustDataUser, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Temp;

        /// <summary>
        /// Stored as assigned; it defaults to 0 when a caller never sets it.
        /// </summary>
        public override byte Index { get; set; }

        public override byte GetAdjustInfo
        {
            get { return 0; }
        }

        public override bool DeleteAcquired { get; set; }

        public override DateTime AdjustDate { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                ms.Write(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }
}

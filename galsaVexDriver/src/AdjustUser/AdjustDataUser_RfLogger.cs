/*
 * Builds RF logger adjustment requests for ADC and PT100 temperature, sent with the RF Adjust
 * write command. Unlike the clip and probe bases, Index here is a real stored property, so the
 * caller's value reaches the payload. The payload opens with the fixed timeout of 500 and the
 * Adjust command from AdjustDataUserRf. After those come the type, index and info as single bytes,
 * then the delete flag and the date.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    public abstract class AdjustDataUser_RfLogger : AdjustDataUserRf
    {
        /// <summary>
        /// Stored as assigned; defaults to 0 when never set.
        /// </summary>
        public override byte Index
        {
            get;set;
        }

        public override byte GetAdjustInfo
        {
            get { return 0; }
        }

        public override bool DeleteAcquired { get; set; }

        public override DateTime AdjustDate { get; set; }
    }

    [ClassNiceName("Adjust user: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AdjustDataUserAdc_RfLoggerAdc : AdjustDataUser_RfLogger, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Adc;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // The timeout travels inside the payload, and these classes carry no AddTimeout
                // attribute.
                ms.Write(this.TimeoutMs);
                ms.WriteByte((byte)this.AdjustCommand);
                ms.WriteByte((byte)this.ValueType);
                ms.WriteByte(this.Index);
                ms.WriteByte(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }

    [ClassNiceName("Adjust user: Temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class AdjustDataUserTemp_RfLoggerTemp : AdjustDataUser_RfLogger, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Temp;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(this.TimeoutMs);
                ms.WriteByte((byte)this.AdjustCommand);
                ms.WriteByte((byte)this.ValueType);
                ms.WriteByte(this.Index);
                ms.WriteByte(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }
}

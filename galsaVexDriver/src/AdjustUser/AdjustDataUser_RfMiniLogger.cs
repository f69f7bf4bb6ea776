/*
 * Builds RF mini logger adjustment requests for humidity, temperature, light and ADC, each sent
 * with the RF Adjust write command. The base fixes Index and the info byte at 0. Each payload is
 * laid out as the fixed timeout of 500, the Adjust command byte, the type byte, index 0, info 0,
 * then the delete flag and date. FirmwareID.RfMiniLoggerIxdalinHT is listed on both the humidity
 * and temperature classes, so that firmware matches two request types.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    public abstract class AdjustDataUser_RfMiniLogger : AdjustDataUserRf
    {
        /// <summary>
        /// Assignments are ignored, so a mini logger payload can't address any index but 0.
        /// </summary>
        public override byte Index
        {
            get { return 0; }
            set { }
        }

        public override byte GetAdjustInfo
        {
            get { return 0; }
        }

        public override bool DeleteAcquired { get; set; }

        public override DateTime AdjustDate { get; set; }
    }

    [ClassNiceName("Adjust user: humi")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class AdjustDataUserHumi_RfMiniLogger : AdjustDataUser_RfMiniLogger, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Humi;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // The leading value is the fixed 500 from AdjustDataUserRf, so the payload starts
                // with the timeout before the command byte.
                ms.Write(this.TimeoutMs);
                ms.WriteByte((byte)this.AdjustCommand);
                ms.WriteByte((byte)this.ValueType);
                // Always 0 here because the base drops Index writes.
                ms.WriteByte(this.Index);
                ms.WriteByte(this.GetAdjustInfo);
                // The flag and date go through Write overloads instead of WriteByte, so their
                // encoded size follows those overloads.
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Temperature adjustment is offered for three mini logger firmware IDs, more than any other
    /// mini logger type.
    /// </summary>
    [ClassNiceName("Adjust user: temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AdjustDataUserTemp_RfMiniLogger : AdjustDataUser_RfMiniLogger, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Temp;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // Same layout as the humidity request; only the type byte differs.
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

    [ClassNiceName("Adjust user: light")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    public class AdjustDataUserLight_RfMiniLoggerLight : AdjustDataUser_RfMiniLogger, ISerializeWriteParameter
	{
        /// <summary>
        /// Light is the only type whose request is limited to the light mini logger firmware.
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Light;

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

    [ClassNiceName("Adjust user: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AdjustDataUserAdc_RfMiniLoggerAdc : AdjustDataUser_RfMiniLogger, ISerializeWriteParameter
	{
        /// <summary>
        /// The ADC request matches the RF logger ADC layout, but its Index is fixed at 0 here.
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Adc;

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

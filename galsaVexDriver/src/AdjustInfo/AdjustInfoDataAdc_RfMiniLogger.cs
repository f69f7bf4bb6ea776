/*
 * Builds the RF read request for ADC adjustment info on the mini logger and hands the answer to
 * the shared base parser. It runs the same request and parse steps as the RF logger ADC class,
 * except that Index is fixed.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: adc")]
    [RfReadCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AdjustInfoDataAdc_RfMiniLogger : AdjustInfoDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Adc;
            }
        }
        /// <summary>
        /// Fixed at 0 and assignments are ignored, so the request always names index 0.
        /// </summary>
        public override byte Index { get { return 0; } set { } }
        public override AdjustStatus Status { get; set; }
        public override byte MaxAcquireCount { get; set; }
        public override byte FactoryAdjustCount { get; set; }
        public override byte Factor { get; set; }
        public override DateTime FactoryAdjustDate { get; set; }
        public override float[] FactoryAdjustRefs { get; set; }
        public override byte UserAdjustCount { get; set; }
        public override DateTime UserAdjustDate { get; set; }
        public override float[] UserAdjustRefs { get; set; }
        public override byte AcquiredCount { get; set; }
        public override AcquiredItem[] Acquired { get; set; }

        /// <summary>
        /// Writes timeout, adjust command, value type and index, in that order.
        /// </summary>
        public byte[] SerializeReadParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(this.TimeoutMs);
                ms.WriteByte((byte)this.AdjustCommand);
                ms.WriteByte((byte)this.ValueType);
                ms.WriteByte(this.Index);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Parsing starts at offset 1, past the answer's first byte.
            ParseAnswer(data, 1);
        }
    }
}

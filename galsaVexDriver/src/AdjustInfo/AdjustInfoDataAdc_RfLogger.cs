/*
 * Builds the RF read request for the ADC adjustment info of one measuring point and passes the
 * answer to the shared base parser. Unlike the mini-logger variants, Index is settable, so the
 * caller chooses which index is requested.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: adc")]
    [RfReadCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AdjustInfoDataAdc_RfLogger : AdjustInfoDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Adc;
            }
        }
        /// <summary>
        /// Stored and sent as the last request byte; it is 0 until set.
        /// </summary>
        public override byte Index { get; set; }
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
        /// Request layout is timeout, adjust command, value type, then index; the timeout goes
        /// through a stream helper and the rest are single bytes.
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
            // Offset 1 skips the answer's first byte, so parsing starts at the status byte.
            ParseAnswer(data, 1);
        }
    }
}

/*
 * Reads the calibration record of a LAN ADC logger over Modbus. SerializeReadParameter builds the
 * request from the fixed value type and the caller-set Index. DeserializeReadAnswer hands the
 * reply to the base parser, which fills the overridden properties in wire order.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    /// <summary>
    /// LAN ADC logger. Index selects the channel and is sent with the request.
    /// </summary>
    [ClassNiceName("Adjust infos: adc")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    public class AdjustInfoDataLanAdc : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Adc;
            }
        }
        /// <summary>
        /// Stored as given and 0 by default; set it before SerializeReadParameter, because the
        /// request sends whatever value it holds at that moment.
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
        /// <summary>
        /// The base parser always assigns a plain AcquiredItem array here, empty when the count is
        /// 0.
        /// </summary>
        public override AcquiredItem[] Acquired { get; set; }

        /// <summary>
        /// Two bytes: value type, then the channel index.
        /// </summary>
        public byte[] SerializeReadParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The record starts at byte 0 of the reply.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            // The default offset of 0 applies, so a reply with a leading byte would shift every
            // field.
            ParseAnswer(data);
        }
    }
}

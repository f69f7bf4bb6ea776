/*
 * Requests humidity adjustment info from a probe over Modbus and decodes it with the base parser
 * from offset 0. The humi-with-temp class derives from this one, reusing its request while
 * replacing the parse.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: humi")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    public class AdjustInfoDataHumi_Probe : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Humi;
            }
        }
        /// <summary>
        /// Fixed at 0; the setter does nothing and the index is not sent.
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

        public byte[] SerializeReadParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The value-type byte is the request's only content.
                ms.Write((byte)this.ValueType);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Virtual dispatch routes this call to the humi-with-temp override when the instance
            // is that subclass.
            ParseAnswer(data);
        }
    }
}

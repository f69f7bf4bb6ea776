/*
 * Requests CO2 adjustment info over Modbus and decodes the answer with the shared base parser,
 * starting at its first byte. The request holds only the value type, because Index is fixed at 0
 * and is not sent.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: CO2")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class AdjustInfoDataCO2_Clip : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.CO2;
            }
        }
        /// <summary>
        /// Fixed at 0 with the setter ignored; it is not part of the request.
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
                // The value type is the entire request parameter.
                ms.Write((byte)this.ValueType);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // There is no leading byte to skip, so the default offset 0 is used.
            ParseAnswer(data);
        }
    }
}

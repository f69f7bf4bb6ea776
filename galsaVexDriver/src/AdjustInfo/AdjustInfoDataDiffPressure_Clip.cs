/*
 * Requests differential-pressure adjustment info over Modbus and decodes the answer with the
 * shared base parser from its first byte. Only the value type is sent, because Index is fixed at
 * 0.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: diff pressure")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    public class AdjustInfoDataDiffPressure_Clip : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.DiffPressure;
            }
        }
        /// <summary>
        /// Always reads 0; the setter discards its value, and the index is never written into the
        /// request.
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
                // One value-type byte makes up the whole request.
                ms.Write((byte)this.ValueType);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // The default offset 0 is used, since the answer has no leading byte to skip.
            ParseAnswer(data);
        }
    }
}

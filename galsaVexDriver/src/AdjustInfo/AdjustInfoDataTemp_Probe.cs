/*
 * Requests temperature adjustment info from a probe over Modbus and decodes it with the base
 * parser from offset 0. It is tagged with more firmware ids than the humi probe classes, including
 * the ones those classes also carry. Only the value type is sent, because Index is fixed.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: temp")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class AdjustInfoDataTemp_Probe : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Temp;
            }
        }
        /// <summary>
        /// Fixed at 0; writes are dropped, and no index is sent.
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
                // One byte, the value type, is the entire request.
                ms.Write((byte)this.ValueType);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // No offset is passed, so parsing begins at the first answer byte.
            ParseAnswer(data);
        }
    }
}

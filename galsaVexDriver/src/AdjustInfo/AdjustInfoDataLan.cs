/*
 * Requests temperature adjustment info for one indexed point over Modbus and decodes the answer
 * with the base parser from offset 0. Unlike the probe classes, Index is settable and is sent
 * along with the value type.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: temp")]
    [ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class AdjustInfoDataLan : AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Temp;
            }
        }
        /// <summary>
        /// Holds whichever index the caller sets; it defaults to 0.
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

        public byte[] SerializeReadParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // Writes the value type first, then the index; both go through the stream's Write
                // helper rather than WriteByte.
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Answer parsing starts at byte 0, with no leading byte skipped.
            ParseAnswer(data);
        }
    }
}

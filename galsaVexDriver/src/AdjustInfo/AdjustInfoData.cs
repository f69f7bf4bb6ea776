/*
 * Decodes a device's adjustment-info answer into properties that each concrete sensor class
 * stores. ParseAnswer reads one stream from front to back: the status and sizing bytes, the
 * factory block, the user block, then the acquired points. ParseFloatFactorDepending decodes each
 * value using the Factor byte read near the start. AdjustInfoDataRf adds the fixed request values
 * used by the RF variants.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    public abstract class AdjustInfoData : IAdjustInfoData_Base
    {
        public abstract Enums.MeasurePointType ValueType { get; }
        public abstract byte Index { get; set; }
        public abstract Enums.AdjustStatus Status { get; set; }
        public abstract byte MaxAcquireCount { get; set; }
        public abstract byte FactoryAdjustCount { get; set; }
        public abstract byte Factor { get; set; }
        public abstract System.DateTime FactoryAdjustDate { get; set; }
        public abstract float[] FactoryAdjustRefs { get; set; }
        public abstract byte UserAdjustCount { get; set; }
        public abstract System.DateTime UserAdjustDate { get; set; }
        public abstract float[] UserAdjustRefs { get; set; }
        public abstract byte AcquiredCount { get; set; }
        public abstract AcquiredItem[] Acquired { get; set; }

        protected virtual void ParseAnswer(byte[] data, int offset = 0)
        {
            using (var ms = new System.IO.MemoryStream(data))
            {
                // RF subclasses pass 1 to skip the answer's first byte; the others start at 0.
                ms.Position = offset;
                this.Status = (Enums.AdjustStatus)ms.ReadBYTE();
                this.MaxAcquireCount = ms.ReadBYTE();
                this.FactoryAdjustCount = ms.ReadBYTE();
                this.Factor = ms.ReadBYTE();
                this.FactoryAdjustDate = ms.ReadDateTime();
                // Factor and MaxAcquireCount must be read first, because they choose the number
                // encoding and the array length.
                this.FactoryAdjustRefs = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                this.UserAdjustCount = ms.ReadBYTE();
                // This byte is skipped here; the humi-with-temp parser reads the same position as
                // its temperature count.
                ms.ReadBYTE();
                this.UserAdjustDate = ms.ReadDateTime();
                this.UserAdjustRefs = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                this.AcquiredCount = ms.ReadBYTE();
                ms.ReadBYTE();
                this.Acquired = new AcquiredItem[this.AcquiredCount];
                for (int i = 0; i < this.Acquired.Length; i++)
                {
                    this.Acquired[i] = new AcquiredItem
                    {
                        Time = ms.ReadDateTime(),
                        Reference = ParseFloatFactorDepending(this.Factor, ms),
                        Measured = ParseFloatFactorDepending(this.Factor, ms),
                    };
                }
            }
        }

        /// <summary>
        /// Reads maxAcquireCount values in a row, so a count of 0 returns an empty array and
        /// consumes nothing.
        /// </summary>
        protected static float[] ParseRefs(byte factor, Stream ms, byte maxAcquireCount)
        {
            float[] result = new float[maxAcquireCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ParseFloatFactorDepending(factor, ms);
            }
            return result;
        }

        /// <summary>
        /// Factor 0 means a float is stored; otherwise a short is scaled down, e.g. factor 10 and
        /// raw 235 give 23.5.
        /// </summary>
        protected static float ParseFloatFactorDepending(byte factor, Stream ms)
        {
            return (factor == 0) ? ms.ReadFloat() : ((float)ms.ReadShort()) / factor;
        }
    }

    /// <summary>
    /// The read requests of RF subclasses carry this fixed command and the 500 ms timeout.
    /// </summary>
    public abstract class AdjustInfoDataRf : AdjustInfoData
    {
        public Enums.RfAdjustCommand AdjustCommand { get { return Enums.RfAdjustCommand.ReadAdjustInfo; } }
        public ushort TimeoutMs { get { return 500; } }
    }

    public class AcquiredItem
    {
        public DateTime Time { get; set; }
        public float Reference { get; set; }
        public float Measured { get; set; }
    }
}

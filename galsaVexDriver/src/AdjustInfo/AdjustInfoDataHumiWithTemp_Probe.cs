/*
 * Extends the humi probe parser to read temperature values that some answers append after the
 * standard block. The standard fields are parsed in the base order. Only if bytes remain and the
 * size byte after the user count equals MaxAcquireCount do the factory and user temperature arrays
 * and one temperature per acquired point follow. Requests come from the inherited humi serializer.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.AdjustInfo
{
    [ClassNiceName("Adjust infos: humi (with temp)")]
    [ModbusReadCmd(Enums.ModBusCommand.ReadAdjustInfo)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class AdjustInfoDataHumiWithTemp_Probe : AdjustInfoDataHumi_Probe
    {
        /// <summary>
        /// Null when the answer carries no temperature block.
        /// </summary>
        public float[] FactoryAdjustTemperature { get; set; }
        public float[] UserAdjustTemperature { get; set; }

        protected override void ParseAnswer(byte[] data, int offset = 0)
        {
            using (var ms = new System.IO.MemoryStream(data))
            {
                ms.Position = offset;
                this.Status = (Enums.AdjustStatus)ms.ReadBYTE();
                this.MaxAcquireCount = ms.ReadBYTE();
                this.FactoryAdjustCount = ms.ReadBYTE();
                this.Factor = ms.ReadBYTE();
                this.FactoryAdjustDate = ms.ReadDateTime();
                this.FactoryAdjustRefs = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                this.UserAdjustCount = ms.ReadBYTE();
                // Read where the base parser skips a byte; it must equal MaxAcquireCount for the
                // temperature block to be read.
                byte userAdjTempSz = ms.ReadBYTE();
                this.UserAdjustDate = ms.ReadDateTime();
                this.UserAdjustRefs = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                this.AcquiredCount = ms.ReadBYTE();
                ms.ReadBYTE();
                // The array's runtime element type is the derived item, so storing a plain
                // AcquiredItem into Acquired would throw ArrayTypeMismatchException.
                this.Acquired = new AcquiredItemHumiWithTemp[this.AcquiredCount];
                for (int i = 0; i < this.Acquired.Length; i++)
                {
                    // Temperature starts as NaN and stays NaN when the temperature block is
                    // absent.
                    this.Acquired[i] = new AcquiredItemHumiWithTemp
                    {
                        Time = ms.ReadDateTime(),
                        Reference = ParseFloatFactorDepending(this.Factor, ms),
                        Measured = ParseFloatFactorDepending(this.Factor, ms),
                        Temperature = float.NaN,
                    };
                }
                // For example, with MaxAcquireCount 5, size byte 5 and bytes left, the code reads
                // 5 factory temperatures, 5 user temperatures and AcquiredCount point
                // temperatures; a size byte of 0 leaves both arrays null.
                if ((ms.Length - ms.Position) > 0 && userAdjTempSz == this.MaxAcquireCount)
                {
                    this.FactoryAdjustTemperature = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                    this.UserAdjustTemperature = ParseRefs(this.Factor, ms, this.MaxAcquireCount);
                    for (int i = 0; i < this.Acquired.Length; i++)
                    {
                        (this.Acquired[i] as AcquiredItemHumiWithTemp).Temperature = ParseFloatFactorDepending(this.Factor, ms);
                    }
                }
                else
                {
                    this.FactoryAdjustTemperature = null;
                    this.UserAdjustTemperature = null;
                }
            }
        }
    }
    public class AcquiredItemHumiWithTemp : AcquiredItem
    {
        public float Temperature { get; set; }
    }
}

/*
 * Holds the ADC adjustment read from the WLAN logger firmware over Modbus. DeserializeReadAnswer
 * fills the ten float properties from the answer in a fixed order after one leading byte.
 * SerializeWriteParameter writes a version byte and the same ten fields in that same order, so
 * both methods share one layout.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System;

namespace galsaVex.Driver.AdjustADC
{
    [ModbusReadCmd(ModBusCommand.ReadAdjustAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class ReadAdjustAdc_WlanLogger : ReadAdjustAdc, IDeserializeReadAnswer
    {
        #region Public properties
        /// <summary>
        /// This is a constant with no setter, so the version byte found in an answer never changes
        /// it.
        /// </summary>
        public override byte Version
        {
            get { return 1; }
        }

        public override float Value68k
        {
            get; set;
        }
        public override float Value1M5
        {
            get; set;
        }

        public override float Value3k0
        {
            get; set;
        }
        public override float OffsetLowVoltage
        {
            get; set;
        }

        public override float AdcLowCounts
        {
            get; set;
        }

        public override float AdcLowVoltage
        {
            get; set;
        }

        public override float AdcHighCounts
        {
            get; set;
        }

        public override float AdcHighVoltage
        {
            get; set;
        }

        public override float AdcOffset
        {
            get; set;
        }

        public override float AdcM
        {
            get; set;
        }
        #endregion

        #region Serialize write parameter
        /// <summary>
        /// Writes version 1 and then the ten floats in the order DeserializeReadAnswer reads them.
        /// Reordering either method breaks the match between the two.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream wrParam = new MemoryStream())
            {
                wrParam.WriteByte(Version);
                wrParam.Write(Value68k);
                wrParam.Write(Value1M5);
                wrParam.Write(Value3k0);
                wrParam.Write(OffsetLowVoltage);
                wrParam.Write(AdcLowCounts);
                wrParam.Write(AdcLowVoltage);
                wrParam.Write(AdcHighCounts);
                wrParam.Write(AdcHighVoltage);
                wrParam.Write(AdcOffset);
                wrParam.Write(AdcM);
                return wrParam.ToArray();
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Reads strictly in sequence: one byte, then ten floats in property declaration order. Any
        /// field added or moved must change here and in SerializeWriteParameter together.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream wrParam = new MemoryStream(data))
            {
                // The leading byte must be consumed first so that the floats start at the right
                // offset.
                var version = wrParam.ReadBYTE();
                this.Value68k = wrParam.ReadFloat();
                this.Value1M5 = wrParam.ReadFloat();
                this.Value3k0 = wrParam.ReadFloat();
                this.OffsetLowVoltage = wrParam.ReadFloat();
                this.AdcLowCounts = wrParam.ReadFloat();
                this.AdcLowVoltage = wrParam.ReadFloat();
                this.AdcHighCounts = wrParam.ReadFloat();
                this.AdcHighVoltage = wrParam.ReadFloat();
                this.AdcOffset = wrParam.ReadFloat();
                this.AdcM = wrParam.ReadFloat();
            }
        }
        #endregion
    }
}

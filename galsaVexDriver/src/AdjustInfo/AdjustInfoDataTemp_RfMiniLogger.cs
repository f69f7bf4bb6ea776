/*
 * Reads the temperature adjustment information of RF mini logger firmwares, including the HT and
 * BT variants. It matches the RF logger class field for field, except that Index is pinned to 0,
 * so the read request is the timeout, command, temperature type and 0. Answer bytes go to
 * ParseAnswer with the argument 1.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    [RfReadCommand(RfCommand.Adjust)]
    [ClassNiceName("Adjust infos: temp")]
    public class AdjustInfoDataTemp_RfMiniLogger : AdjustInfoDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Public properties

        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Temp; }
        }

        /// <summary>
        /// Writes are ignored, so a caller that sets Index to 3 still sends 0.
        /// </summary>
        public override byte Index
        {
            get { return 0; }
            set { }
        }

        public override AdjustStatus Status
        {
            get;
            set;
        }

        public override byte MaxAcquireCount
        {
            get;
            set;
        }

        public override byte FactoryAdjustCount
        {
            get;
            set;
        }

        public override byte Factor
        {
            get;
            set;
        }

        public override DateTime FactoryAdjustDate
        {
            get;
            set;
        }

        public override Single[] FactoryAdjustRefs
        {
            get;
            set;
        }

        public override byte UserAdjustCount
        {
            get;
            set;
        }

        public override DateTime UserAdjustDate
        {
            get;
            set;
        }

        public override Single[] UserAdjustRefs
        {
            get;
            set;
        }

        public override byte AcquiredCount
        {
            get;
            set;
        }

        /// <summary>
        /// The array and AcquiredCount are set independently, so a maintainer cannot assume the
        /// array length equals the count.
        /// </summary>
        public override AcquiredItem[] Acquired
        {
            get;
            set;
        }

        #endregion

        #region Public functions

        public byte[] SerializeReadParameter()
        {
            using (MemoryStream wrParam = new MemoryStream())
            {
                // has to be the first parameter: used for timout
                wrParam.Write(TimeoutMs);
                wrParam.WriteByte((byte)(this.AdjustCommand));

                // parameter
                wrParam.WriteByte((byte)ValueType);
                // This byte is 0 on every request because the Index getter is pinned.
                wrParam.WriteByte(Index);
                return wrParam.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // The argument 1 is the same one the RF logger temperature class passes.
            this.ParseAnswer(data, 1);
        }
        #endregion
    }
}

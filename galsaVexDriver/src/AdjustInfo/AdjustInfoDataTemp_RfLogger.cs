/*
 * Reads the temperature adjustment information of an RF PT100 logger. SerializeReadParameter
 * builds the RF read request from the timeout, adjust command, type and index. The answer bytes
 * are passed to ParseAnswer together with the argument 1.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustInfo
{
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [RfReadCommand(RfCommand.Adjust)]
    [ClassNiceName("Adjust infos: Temp")]
    public class AdjustInfoDataTemp_RfLogger : AdjustInfoDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Public properties

        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Temp; }
        }

        /// <summary>
        /// Stored and settable, so the request can address any index; the mini-logger variant pins
        /// it to 0 instead.
        /// </summary>
        public override byte Index
        {
            get;
            set;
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
        /// Acquired and AcquiredCount are independent auto-properties, and nothing in this class
        /// keeps the array length equal to the count.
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
                // The request ends after the index. For example, Index 1 gives the timeout, the
                // command, the Temp type byte and then 1.
                wrParam.WriteByte(Index);
                return wrParam.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // This is the same call as in the mini-logger temperature class, including the
            // argument 1.
            this.ParseAnswer(data, 1);
        }
        #endregion
    }
}

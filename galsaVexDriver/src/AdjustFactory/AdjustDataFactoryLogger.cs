/*
 * Factory adjust requests for RF loggers. A shared base stores the index, delete flag and date,
 * and two concrete classes differ only in measuring point type, ADC or temperature. Each
 * serializes the same RF write layout: timeout, adjust command, then type, index, adjust info,
 * delete flag and date.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustFactory
{
    /// <summary>
    /// Adjust data factory
    /// </summary>
    public abstract class AdjustDataFactory_RfLogger : AdjustDataFactoryRf
    {
        #region Public properties

        /// <summary>
        /// Unlike the mini-logger, clip and probe bases, the index here is stored, so the caller
        /// chooses which index the request targets.
        /// </summary>
        public override Byte Index
        {
            get;
            set;
        }

        public override Byte GetAdjustInfo
        {
            // Always 0, but it still takes its slot in the payload between the index and the
            // delete flag.
            get => 0;
        }

        public override Boolean DeleteAcquired
        {
            get;
            set;
        }

        public override DateTime AdjustDate
        {
            get;
            set;
        }
        #endregion
    }

    [ClassNiceName("Adjust factory: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AdjustDataFactoryAdc_RfLogger : AdjustDataFactory_RfLogger, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Adc; }
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // has to be the first parameter: used for timout
                ms.Write(TimeoutMs);
                // AdjustCommand comes from AdjustDataFactoryRf as AdjustFactory, so this byte
                // marks the request as a factory adjust ahead of the parameters.
                ms.WriteByte((byte)AdjustCommand);

                // parameter
                ms.WriteByte((byte)ValueType);
                // The index is written as stored. For example, Index 2 gives the type byte for
                // Adc, then 2, then 0 for adjust info, before the delete flag.
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }

    [ClassNiceName("Adjust factory: Temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class AdjustDataFactoryTemp_RfLogger : AdjustDataFactory_RfLogger, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Temp; }
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // has to be the first parameter: used for timout
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);

                // parameter
                ms.WriteByte((byte)ValueType);
                // Same layout as the ADC class byte for byte; only the ValueType byte differs.
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }
}

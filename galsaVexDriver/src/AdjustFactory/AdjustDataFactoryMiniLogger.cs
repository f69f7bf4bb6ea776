/*
 * Factory adjust requests for RF mini loggers, with one class each for humidity, temperature and
 * pressure over a shared base that pins index and adjust info to 0. Each builds an RF write
 * payload of timeout, AdjustFactory command, type, index, adjust info and date. DeleteAcquired is
 * stored on the base but none of these payloads include it, unlike the RF logger requests.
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
    public abstract class AdjustDataFactory_RfMiniLogger : AdjustDataFactoryRf
    {
        #region Public properties

        public override Byte Index
        {
            // The index is fixed at 0 and assignments are discarded, so the index byte in every
            // mini-logger payload is 0.
            get { return 0; }
            set { }
        }

        public override Byte GetAdjustInfo
        {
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
    /// <summary>
    /// Humidity adjust is registered only for the IxdalinHT firmware. That firmware also maps to
    /// the temperature class below, and the ValueType byte tells the two apart.
    /// </summary>
    [ClassNiceName("Adjust factory: humi")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class AdjustDataFactoryHumi_RfLoggerMiniLogger : AdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Humi; }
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
                // With the index pinned, this payload is the timeout, the command, the Humi type,
                // 0 and 0, then the date, with nothing after the date.
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered for both the HT and BT firmwares. BT also gets the pressure class, and HT gets
    /// the humidity class.
    /// </summary>
    [ClassNiceName("Adjust factory: temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AdjustDataFactoryTemp_RfLoggerMiniLogger : AdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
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
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                // The date is the last field; here no delete flag comes before it, unlike the RF
                // logger temperature request.
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }

    /// <summary>
    /// Pressure adjust is registered only for the IxdalinBT firmware.
    /// </summary>
    [ClassNiceName("Adjust factory: Pressure")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AdjustDataFactoryPressure_RfLoggerMiniLogger : AdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Pressure; }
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
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                // Apart from the ValueType byte, this layout is identical to the humidity and
                // temperature mini-logger payloads.
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }
}

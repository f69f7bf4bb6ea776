/*
 * Builds RF write payloads for a factory acquire on ADC and temperature points. Unlike the probe
 * classes, AcquireDataFactory_RfLogger keeps Index settable, while GetAdjustInfo stays 0. Through
 * AcquireDataFactoryRf, each payload starts with TimeoutMs (500) and AdjustCommand
 * (RfAdjustCommand.AcquireFactory). These come before the same type, index, info, date and
 * reference fields, followed by two float slots holding NaN or MeasureValue.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireFactory
{
    /// <summary>
    /// Factory
    /// </summary>
    public abstract class AcquireDataFactory_RfLogger : AcquireDataFactoryRf
    {
        /// <summary>
        /// Index
        /// </summary>
        public override byte Index { get; set; }

        /// <summary>
        /// Acquire info
        /// </summary>
        public override byte GetAdjustInfo => 0;

        /// <summary>
        /// Acquire date
        /// </summary>
        public override DateTime AcquireDate { get; set; }

        /// <summary>
        /// Reference value
        /// </summary>
        public override float RefValue { get; set; }
    }

    /// <summary>
    /// Adjust ADC
    /// </summary>
    public abstract class AcquireDataFactoryAdc_RfLogger : AcquireDataFactory_RfLogger
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Adc;
    }

    /// <summary>
    /// Adjust ADC, direct
    /// </summary>
    [ClassNiceName("Acquire factory: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AcquireDataFactoryAdcDirect_RfLogger : AcquireDataFactoryAdc_RfLogger,
                                                        ISerializeWriteParameter
    {
        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeWriteParameter()
        {
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                // TimeoutMs is a ushort fixed at 500 by AcquireDataFactoryRf, and it goes first in
                // the payload.
                memoryStream.Write(TimeoutMs);
                // AdjustCommand, ValueType, Index and GetAdjustInfo use Stream.WriteByte directly,
                // which writes exactly one byte for each, after the cast narrows the enums.
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                // Index is whatever the caller set, from 0 to 255; it defaults to 0.
                memoryStream.WriteByte(Index);
                // GetAdjustInfo is fixed at 0 by AcquireDataFactory_RfLogger, so this byte is
                // always 0 for these classes.
                memoryStream.WriteByte(GetAdjustInfo);
                // AcquireDate was set to DateTime.UtcNow in the AcquireDataFactory constructor
                // unless it was overwritten later.
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Direct form: there is no measured value, so both trailing slots are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                // ToArray returns a new array with all written bytes, so the result stays usable
                // after the using block disposes the stream.
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Adjust ADC, direct with value
    /// </summary>
    [ClassNiceName("Acquire factory: adc with value")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AcquireDataFactoryAdcWithValue_RfLogger : AcquireDataFactoryAdc_RfLogger,
                                                           IAcquireDataFactoryWithMeasure_Base,
                                                           ISerializeWriteParameter
    {
        /// <summary>
        /// Reference value
        /// </summary>
        public float MeasureValue { get; set; }

        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeWriteParameter()
        {
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                // Same prefix and header as the direct ADC payload, so the two payloads differ
                // only in the first trailing float.
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // The with-value ADC form puts MeasureValue in the first trailing slot; the second
                // stays NaN.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Adjust temp
    /// </summary>
    public abstract class AcquireDataFactoryTemp_RfLogger : AcquireDataFactory_RfLogger
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Temp;
    }

    /// <summary>
    /// Adjust temp, direct
    /// </summary>
    [ClassNiceName("Acquire factory: Temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class AcquireDataFactoryTempDirect_RfLogger : AcquireDataFactoryTemp_RfLogger,
                                                         ISerializeWriteParameter
    {
        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeWriteParameter()
        {
            // The temp pair mirrors the ADC pair; only ValueType, fixed to Temp by the temp base,
            // differs in the written bytes.
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Both trailing slots are NaN in the direct temp form.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Adjust temp, direct
    /// </summary>
    [ClassNiceName("Acquire factory: Temp with value")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class AcquireDataFactoryTempWithValue_RfLogger : AcquireDataFactoryTemp_RfLogger,
                                                            IAcquireDataFactoryWithMeasure_Base,
                                                            ISerializeWriteParameter
    {
        /// <summary>
        /// Reference value
        /// </summary>
        public float MeasureValue { get; set; }

        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeWriteParameter()
        {
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                // Index is set by the caller here, unlike the probe and mini-logger bases, which
                // pin it to 0.
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // MeasureValue goes in the first trailing slot and NaN in the second.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }
}

/*
 * Builds the RF write payload for a factory humidity acquire. AcquireDataFactory_RfMiniLogger pins
 * Index and GetAdjustInfo to 0 and takes TimeoutMs and AdjustCommand from AcquireDataFactoryRf.
 * The concrete class writes those two values first, then type, index, info, date and reference
 * value, then two NaN floats.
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
    public abstract class AcquireDataFactory_RfMiniLogger : AcquireDataFactoryRf
    {
        /// <summary>
        /// Index
        /// </summary>
        public override byte Index
        { get => 0; set { } }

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
    /// Adjust humi
    /// </summary>
    public abstract class AcquireDataFactoryHumi_RfMiniLogger : AcquireDataFactory_RfMiniLogger
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Humi;
    }

    /// <summary>
    /// Adjust humi, direct
    /// </summary>
    [ClassNiceName("Acquire factory: humi")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class AcquireDataFactoryHumiDirect_RfMiniLogger : AcquireDataFactoryHumi_RfMiniLogger,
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
                // TimeoutMs (500) comes before AdjustCommand, the same order as in the RF logger
                // payloads.
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                // Always 0, since the mini-logger base discards any assigned Index value.
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                // AcquireDate defaults to the construction time in UTC, set by the
                // AcquireDataFactory constructor.
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // This payload never carries a measured value, so both trailing slots are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }
}

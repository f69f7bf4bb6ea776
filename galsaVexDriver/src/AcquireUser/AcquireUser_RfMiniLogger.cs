/*
 * Builds RF write payloads for a user acquire on ADC and pressure points. Each concrete class
 * relies on inherited TimeoutMs, AdjustCommand, ValueType, Index, GetAdjustInfo, AcquireDate and
 * RefValue. It writes them in the same order as the factory RF payloads: timeout, command, type,
 * index, info, date, reference value, then two float slots. Direct classes fill both slots with
 * NaN, and with-value classes put MeasureValue in the first.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireUser
{
    /// <summary>
    /// Adc acquire value, user direct
    /// </summary>
    [ClassNiceName("Acquire user: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AcquireDataUserAdcDirect_RfMiniLogger : AcquireDataUserAdc_RfMiniLogger,
                                                         ISerializeWriteParameter
    {
        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeWriteParameter()
        {
            // The layout matches the factory RF payloads; the command and timeout that are sent
            // depend on the inherited AdjustCommand and TimeoutMs.
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                memoryStream.Write(TimeoutMs);
                // The cast narrows the command enum to its low eight bits, and WriteByte writes
                // that single byte.
                memoryStream.WriteByte((byte)AdjustCommand);
                // ValueType comes from the ADC user base, not from this class.
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Direct form: both trailing slots are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Adc acquire value, user direct
    /// </summary>
    [ClassNiceName("Acquire user: adc with value")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AcquireDataUserAdcWithValue_RfMiniLogger : AcquireDataUserAdc_RfMiniLogger,
                                                            IAcquireDataUserWithMeasure_Base,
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
                // Same prefix and header as the direct ADC payload; only the first trailing slot
                // differs.
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // MeasureValue fills the first trailing slot, and the second stays NaN.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Fixes ValueType to Pressure for the two pressure classes below; everything else, including
    /// the timeout, command and index, comes from AcquireDataUser_RfMiniLogger.
    /// </summary>
    public abstract class AcquireDataUserPressure_RfMiniLogger : AcquireDataUser_RfMiniLogger
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Pressure;
    }

    /// <summary>
    /// Pressure acquire value, user direct
    /// </summary>
    [ClassNiceName("Acquire user: Pressure")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireDataUserPressureDirect_RfMiniLogger : AcquireDataUserPressure_RfMiniLogger,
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
                // Apart from ValueType being Pressure, this payload has the same layout as the
                // direct ADC one.
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Both slots are NaN in the direct pressure form.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Pressure acquire value, user direct
    /// </summary>
    [ClassNiceName("Acquire user: Pressure with value")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireDataUserPressureWithValue_RfMiniLogger : AcquireDataUserPressure_RfMiniLogger,
                                                                 IAcquireDataUserWithMeasure_Base,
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
                // The with-value pressure payload pairs with the direct one exactly as the ADC
                // pair does.
                memoryStream.Write(TimeoutMs);
                memoryStream.WriteByte((byte)AdjustCommand);
                memoryStream.WriteByte((byte)ValueType);
                memoryStream.WriteByte(Index);
                memoryStream.WriteByte(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Only the first trailing slot carries a value; none of these user payloads sends
                // a second measurement.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                // ToArray copies out every byte written, whatever the stream position.
                return memoryStream.ToArray();
            }
        }
    }
}

/*
 * Builds the write payload for a factory acquire, in a direct form and a with-value form. The base
 * here does not derive from AcquireDataFactory, so ValueType and Index can be set freely.
 * AcquireDate is not stamped at construction and stays default(DateTime) unless the caller sets
 * it. Both concrete classes write the same five header fields in the same order and differ only in
 * the first of two trailing float slots.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireFactory
{
    /// <summary>
    /// Holds the shared state for both payload builders; GetAdjustInfo is fixed at 0 and is the
    /// only field the caller cannot set.
    /// </summary>
    public abstract class AcquireDataFactory_Lan
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public MeasurePointType ValueType { get; set; }

        /// <summary>
        /// Index
        /// </summary>
        public byte Index { get; set; }

        /// <summary>
        /// Acquire info
        /// </summary>
        public byte GetAdjustInfo => 0;

        /// <summary>
        /// Acquire date
        /// </summary>
        public DateTime AcquireDate { get; set; }

        /// <summary>
        /// Reference value
        /// </summary>
        public float RefValue { get; set; }
    }

    /// <summary>
    /// Acquire user, direct
    /// </summary>
    [ClassNiceName("Acquire factory direct")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class AcquireDataUser_Lan_Direct : AcquireDataFactory_Lan,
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
                // The order of these writes is the payload layout, so reordering them changes what
                // each position carries.
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // This variant has no measured value, so both trailing float slots are NaN; the
                // with-value class puts MeasureValue in the first.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Acquire user, direct
    /// </summary>
    [ClassNiceName("Acquire factory with value")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [AddTimeout(1000)]
    public class AcquireDataUser_Lan_WithValue : AcquireDataFactory_Lan,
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
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // The first trailing slot carries MeasureValue where the direct class writes NaN.
                // The second stays NaN, so the same sequence of types is written as in the direct
                // form.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }
}

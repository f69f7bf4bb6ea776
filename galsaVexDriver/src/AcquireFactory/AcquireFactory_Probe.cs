/*
 * Builds write payloads for a factory acquire on humidity and temperature points.
 * AcquireDataFactory_Probe fixes Index and GetAdjustInfo at 0, and its Index setter discards any
 * value. The AcquireDataFactory constructor sets AcquireDate to DateTime.UtcNow, and RefValue is
 * left to the caller. The humi and temp bases fix ValueType. Each concrete class writes type,
 * index, info, date and reference value, then two float slots that hold NaN, MeasureValue or
 * TempMeasureValue depending on the variant.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireFactory
{
    /// <summary>
    /// Probe factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactory_Probe : AcquireDataFactory
    {
        /// <summary>
        /// Index
        /// </summary>
        public override byte Index { get => 0; set { } }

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
    /// Probe HUMI factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactoryHumi_Probe : AcquireDataFactory_Probe
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Humi;
    }

    /// <summary>
    /// Probe HUMI factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: humi")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    public class AcquireDataFactoryHumiDirect_Probe : AcquireDataFactoryHumi_Probe,
                                                      ISerializeWriteParameter
    {
        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>

        public byte[] SerializeWriteParameter()
        {
            // Writes go into the stream in payload order, and nothing is read back before ToArray.
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                // ValueType is narrowed to a byte by the cast, so only the low eight bits of the
                // enum value are passed on.
                memoryStream.Write((byte)ValueType);
                // Index is always 0 here because the probe base ignores any assigned value.
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                // AcquireDate holds the construction time in UTC unless the caller overwrote it.
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // The direct humi form carries no measurements, so both trailing slots are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                // ToArray returns a copy of the stream contents, so the array stays valid after
                // the using block disposes the stream.
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Probe HUMI factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: humi with value")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [AddTimeout(1000)]
    public class AcquireDataFactoryHumiWithValue_Probe : AcquireDataFactoryHumi_Probe,
                                                         IAcquireDataFactoryWithMeasure_Base,
                                                         IAcquireDataFactoryWithTemp_Base,
                                                         ISerializeWriteParameter
    {
        /// <summary>
        /// Reference value
        /// </summary>
        public float MeasureValue { get; set; }

        /// <summary>
        /// Temp Reference value
        /// </summary>
        public float TempMeasureValue { get; set; }

        /// <summary>
        /// Serialize to byte
        /// </summary>
        /// <returns></returns>

        public byte[] SerializeWriteParameter()
        {
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                // Same header as the direct humi payload, so the two payloads differ only in the
                // trailing float slots.
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                // AcquireDate follows the three header values, so its encoded width sets the
                // offset of every field after it.
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // The humi with-value form is the only probe builder here that fills both trailing
                // slots: first MeasureValue, then the temperature reading TempMeasureValue.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(TempMeasureValue);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Probe temp factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactoryTemp_Probe : AcquireDataFactory_Probe
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.Temp;
    }

    /// <summary>
    /// Probe temp factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: temp")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class AcquireDataFactoryTempDirect_Probe : AcquireDataFactoryTemp_Probe,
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
                // The temp classes differ from the humi ones only in ValueType, which the temp
                // base fixes to Temp; the field order is unchanged.
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Both slots are NaN, as in the humi direct form.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Probe temp factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: temp with value")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class AcquireDataFactoryTempWithValue_Probe : AcquireDataFactoryTemp_Probe,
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
            // The serialization is repeated in each class rather than shared, so a change to the
            // payload layout has to be made in every SerializeWriteParameter.
            using (
                 MemoryStream memoryStream = new MemoryStream()) {
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // MeasureValue goes in the first slot and the second stays NaN; unlike the humi
                // with-value class, no temperature value is sent.
                memoryStream.Write(MeasureValue);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }
}

using galsaVex;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireFactory
{
    /// <summary>
    /// Common base for the factory points: every variant carries a type, index, info byte, date and
    /// reference value.
    /// </summary>
    public abstract class AcquireDataFactory : IAcquireDataFactory_Base
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public abstract MeasurePointType ValueType { get; }

        /// <summary>
        /// Index
        /// </summary>
        public abstract byte Index { get; set; }

        /// <summary>
        /// Acquire info
        /// </summary>
        public abstract byte GetAdjustInfo { get; }

        /// <summary>
        /// Acquire date
        /// </summary>
        public abstract DateTime AcquireDate { get; set; }

        /// <summary>
        /// Reference value
        /// </summary>
        public abstract float RefValue { get; set; }

        /// <summary>
        /// The date is set to UTC now at construction, so an unchanged instance stamps the point
        /// with its creation time.
        /// </summary>
        public AcquireDataFactory()
        {
            // This calls the abstract setter. Subclasses that override it with an auto-property
            // still get the value, because their backing field already exists before the base
            // constructor runs.
            AcquireDate = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// RF factory points add the adjust command and a fixed 500 ms timeout, which the RF payloads
    /// write as their first bytes.
    /// </summary>
    public abstract class AcquireDataFactoryRf : AcquireDataFactory
    {
        /// <summary>
        /// Every RF factory subclass sends the factory-acquire command; there is no user variant on
        /// this path.
        /// </summary>
        public RfAdjustCommand AdjustCommand => RfAdjustCommand.AcquireFactory;

        /// <summary>
        /// The timeout is a ushort, so it takes two bytes at the start of the payload.
        /// </summary>
        public ushort TimeoutMs => 500;
    }

    /// <summary>
    /// Clip factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactory_Clip : AcquireDataFactory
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
    /// Clip DIFF PRESS factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactoryDiffPress_Clip : AcquireDataFactory_Clip
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.DiffPressure;
    }

    /// <summary>
    /// Clip DIFF PRESS factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: diff pressure")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    public class AcquireDataFactoryDiffPressDirect_Clip : AcquireDataFactoryDiffPress_Clip,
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
                // The Modbus payload has no timeout or command prefix; the command comes from the
                // ModbusWriteCmd attribute instead.
                memoryStream.Write((byte)ValueType);
                // Index is fixed at 0 for Clip devices, and the setter ignores any value written
                // to it.
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                // The date format on the wire depends on the Write(DateTime) extension.
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // Clip differential pressure never sends a measured value, so both trailing slots
                // are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Clip CO2 factory (adjust page address - 0)
    /// </summary>
    public abstract class AcquireDataFactoryCO2_Clip : AcquireDataFactory_Clip
    {
        /// <summary>
        /// Acquire type
        /// </summary>
        public override MeasurePointType ValueType => MeasurePointType.CO2;
    }

    /// <summary>
    /// Clip CO2 factory (adjust page address - 0), direct
    /// </summary>
    [ClassNiceName("Acquire factory: CO2")]
    [ModbusWriteCmd(ModBusCommand.AcquireFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class AcquireDataFactoryCO2Direct_Clip : AcquireDataFactoryCO2_Clip,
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
                // The payload is laid out the same as the differential-pressure variant; only the
                // point type byte differs.
                memoryStream.Write((byte)ValueType);
                memoryStream.Write(Index);
                memoryStream.Write(GetAdjustInfo);
                memoryStream.Write(AcquireDate);
                memoryStream.Write(RefValue);
                // No measured value is sent for CO2, so both trailing slots are NaN.
                memoryStream.Write(float.NaN);
                memoryStream.Write(float.NaN);

                return memoryStream.ToArray();
            }
        }
    }
}

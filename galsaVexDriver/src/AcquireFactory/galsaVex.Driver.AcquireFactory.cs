/*
 * Builds the RF write payloads for factory acquisition on the mini loggers: humidity with
 * readings, plus temperature and pressure, each in a direct form and a with-value form. Every
 * frame starts with TimeoutMs and the AdjustCommand byte from the shared base. Then follow the
 * value type, index, adjust-info byte, acquire date and reference value, and finally two float
 * measurement slots. Direct variants fill both slots with NaN. With-value variants put
 * MeasureValue in the first slot, and the humidity class also puts TempMeasureValue in the second.
 * The abstract temperature and pressure bases only fix ValueType.
 */
namespace galsaVex.Driver.AcquireFactory;

[ClassNiceName("Acquire factory: humi with value")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
public class AcquireDataFactoryHumiWithValue_RfMiniLogger : AcquireDataFactoryHumi_RfMiniLogger, IAcquireDataFactoryWithMeasure_Base, IAcquireDataFactoryWithTemp_Base, ISerializeWriteParameter
{
    public float MeasureValue { get; set; }
    public float TempMeasureValue { get; set; }
    
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            // The timeout and command prefix come before any measurement data, as in the RF user
            // frames.
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            // Both slots carry readings here. A humidity value of 50.0 with a temperature of 23.0
            // is sent as 50.0 followed by 23.0.
            m.Write(MeasureValue);
            m.Write(TempMeasureValue);
            
            return m.ToArray();
        }
    }
}
public abstract class AcquireDataFactoryTemp_RfMiniLogger : AcquireDataFactory_RfMiniLogger
{
    protected AcquireDataFactoryTemp_RfMiniLogger()
    {}

    /// <summary>
    /// Fixes ValueType so the type byte of every temperature factory frame is Temp.
    /// </summary>
    public override MeasurePointType ValueType => MeasurePointType.Temp;
}

[ClassNiceName("Acquire factory: temp")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class AcquireDataFactoryTempDirect_RfMiniLogger : AcquireDataFactoryTemp_RfMiniLogger, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            // NaN marks both measurement slots as unused while keeping the frame length equal to
            // the with-value form.
            m.Write(float.NaN);
            m.Write(float.NaN);

            return m.ToArray();
        }
    }
}

[ClassNiceName("Acquire factory: temp with value")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class AcquireDataFactoryTempWithValue_RfMiniLogger : AcquireDataFactoryTemp_RfMiniLogger, IAcquireDataFactoryWithMeasure_Base, ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            // Only the primary reading is supplied; the second slot stays NaN because this class
            // has no temperature field.
            m.Write(MeasureValue);
            m.Write(float.NaN);
            
            return m.ToArray();
        }
    }
}

public abstract class AcquireDataFactoryPressure_RfMiniLogger : AcquireDataFactory_RfMiniLogger
{
    protected AcquireDataFactoryPressure_RfMiniLogger()
    {}

    /// <summary>
    /// The pressure variants are the same as the temperature ones apart from this value type.
    /// </summary>
    public override MeasurePointType ValueType => MeasurePointType.Pressure;
}

[ClassNiceName("Acquire factory: Pressure")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class AcquireDataFactoryPressureDirect_RfMiniLogger : AcquireDataFactoryPressure_RfMiniLogger, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            m.Write(float.NaN);
            m.Write(float.NaN);

            return m.ToArray();
        }
    }
}

[ClassNiceName("Acquire factory: Pressure with value")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class AcquireDataFactoryPressureWithValue_RfMiniLogger : AcquireDataFactoryPressure_RfMiniLogger, IAcquireDataFactoryWithMeasure_Base, ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            // Same layout as the temperature with-value frame: MeasureValue in the first slot, NaN
            // in the second.
            m.Write(MeasureValue);
            m.Write(float.NaN);
            
            return m.ToArray();
        }
    }
}

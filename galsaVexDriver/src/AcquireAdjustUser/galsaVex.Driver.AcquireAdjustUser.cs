/*
 * Builds the byte payloads for "acquire/adjust user" write commands, one class per target: LAN
 * loggers, humidity and temperature probes, and ADC or PT100 RF loggers. Each concrete class
 * writes the same body in a fixed order: value type byte, index byte, adjust-info byte, acquire
 * date, reference value, then two float measurement slots. Direct variants fill both slots with
 * NaN. With-value variants put caller-supplied readings there. RF logger variants put a timeout
 * and an RF adjust command byte in front of the body. The abstract bases fix the value type, pin
 * the index where needed and stamp the acquire date when the object is constructed.
 */
namespace galsaVex.Driver.AcquireAdjustUser;

/// <summary>
/// Root of the probe and RF class trees. It leaves every field abstract so each subclass decides
/// which ones are fixed and which ones are stored.
/// </summary>
public abstract class AcquireAdjustDataUser : IAcquireAdjustDataUser_Base
{
    public AcquireAdjustDataUser()
    {
        // The setter is abstract, so this call runs the derived override. In the probe and RF
        // logger bases that override is an auto-property, so each new instance starts with the
        // current UTC time unless the caller assigns another date.
        AdjustAcquireDate = DateTime.UtcNow;
    }
    
    public abstract MeasurePointType ValueType { get; }
    public abstract byte Index { get; set; }
    public abstract byte GetAdjustInfo { get; }
    public abstract DateTime AdjustAcquireDate { get; set; }
    public abstract float RefValue { get; set; }
}

public abstract class AcquireAdjustDataUserRf : AcquireAdjustDataUser
{
    protected AcquireAdjustDataUserRf()
    {}

    /// <summary>
    /// These two fixed values are the prefix that the RF logger serializers write before the common
    /// body.
    /// </summary>
    public RfAdjustCommand AdjustCommand => RfAdjustCommand.AcquireAdjust;
    public ushort TimeoutMs => 500;
}

/// <summary>
/// This class stands on its own rather than deriving from AcquireAdjustDataUser. Its
/// AdjustAcquireDate is therefore not stamped on construction and stays at default(DateTime) until
/// the caller sets it.
/// </summary>
[ClassNiceName("Acquire/adjust user")]
[ModbusWriteCmd(ModBusCommand.AcquireAdjust)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
public class AcquireAdjustDataUser_Lan : ISerializeWriteParameter
{
    public MeasurePointType ValueType { get; set; }
    public byte Index { get; set; }
    public byte GetAdjustInfo => 0;
    public DateTime AdjustAcquireDate { get; set; }
    public float RefValue { get; set; }
    
    /// <summary>
    /// Produces the body described in the file overview. The three leading fields are written as
    /// single bytes, in the order the receiving side expects.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            // GetAdjustInfo always reads 0 here, so the third byte is always zero.
            m.WriteByte(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            // NaN fills the two measurement slots that this command does not carry. Both slots use
            // the same float overload as the with-value variants, so the frame keeps the same
            // length.
            m.Write(float.NaN);
            m.Write(float.NaN);

            return m.ToArray();
        }
    }
}

public abstract class AcquireAdjustDataUser_Probe : AcquireAdjustDataUser
{
    protected AcquireAdjustDataUser_Probe()
    {}
    
    /// <summary>
    /// Probes have a single channel: Index always reads 0 and any value assigned is discarded, so
    /// the index byte on the wire is always 0.
    /// </summary>
    public override byte Index { get => 0; set {} }
    public override byte GetAdjustInfo => 0;
    public override DateTime AdjustAcquireDate { get; set; }
    public override float RefValue { get; set; }
}

public abstract class AcquireAdjustDataUserHumi_Probe : AcquireAdjustDataUser_Probe
{
    protected AcquireAdjustDataUserHumi_Probe()
    {}

    public override MeasurePointType ValueType => MeasurePointType.Humi;
}

[ClassNiceName("Acquire/adjust user: humi")]
[ModbusWriteCmd(ModBusCommand.AcquireAdjust)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class AcquireAdjustDataUserHumiDirect_Probe : AcquireAdjustDataUserHumi_Probe, ISerializeWriteParameter
{
    /// <summary>
    /// Same layout as the LAN frame, with ValueType fixed to Humi by the base class.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            m.Write(float.NaN);
            m.Write(float.NaN);

            return m.ToArray();
        }
    }
}

[ClassNiceName("Acquire/adjust user: humi with value")]
[ModbusWriteCmd(ModBusCommand.AcquireAdjust)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
[AddTimeout(1000)]
public class AcquireDataUserHumiWithValue_Probe : AcquireAdjustDataUserHumi_Probe, IAcquireAdjustDataUserWithMeasure_Base, IAcquireAdjustDataUserWithTemp_Base, ISerializeWriteParameter
{
    /// <summary>
    /// Unlike the direct variant, these two readings are sent in the measurement slots.
    /// </summary>
    public float MeasureValue { get; set; }
    public float TempMeasureValue { get; set; }
    
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            // These fill the two slots that the direct humidity variant sends as NaN. For example,
            // MeasureValue 45.2 and TempMeasureValue 21.8 end the frame as 45.2 then 21.8.
            m.Write(MeasureValue);
            m.Write(TempMeasureValue);

            return m.ToArray();
        }
    }
}
/// <summary>
/// Fixes ValueType to Temp for the temperature probe variants.
/// </summary>
public abstract class AcquireDataUserTemp_Probe : AcquireAdjustDataUser_Probe
{
    protected AcquireDataUserTemp_Probe()
    {}

    public override MeasurePointType ValueType => MeasurePointType.Temp;
}

[ClassNiceName("Acquire/adjust user: temp")]
[ModbusWriteCmd(ModBusCommand.AcquireAdjust)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.TCD)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class AcquireDataUserTempDirect_Probe : AcquireDataUserTemp_Probe, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            m.Write(float.NaN);
            m.Write(float.NaN);
            
            return m.ToArray();
        }
    }
}

[ClassNiceName("Acquire/adjust user: temp with value")]
[ModbusWriteCmd(ModBusCommand.AcquireAdjust)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.TCD)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
[AddTimeout(1000)]
public class AcquireDataUserTempWithValue_Probe : AcquireDataUserTemp_Probe, IAcquireAdjustDataUserWithMeasure_Base, ISerializeWriteParameter
{
    public float MeasureValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            // Only the first measurement slot carries a reading. The temperature slot stays NaN,
            // because here the measured value already is the temperature.
            m.Write(MeasureValue);
            m.Write(float.NaN);
            
            return m.ToArray();
        }
    }
}

/// <summary>
/// Unlike the probe base, Index here is a stored auto-property, so the caller's channel index
/// reaches the wire.
/// </summary>
public abstract class AcquireAdjustDataUser_RfLogger : AcquireAdjustDataUserRf
{
    protected AcquireAdjustDataUser_RfLogger()
    {}
    
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    public override DateTime AdjustAcquireDate { get; set; }
    public override float RefValue { get; set; }
}

[ClassNiceName("Acquire/adjust user: adc")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
public class AcquireAdjustDataUserAdc_RfLogger : AcquireAdjustDataUser_RfLogger, ISerializeWriteParameter
{
    public override MeasurePointType ValueType => MeasurePointType.Adc;

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            // The RF prefix comes first: TimeoutMs, which is always 500 in this hierarchy, then
            // the AcquireAdjust command byte. After that follows the same body as the other
            // variants.
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            m.Write(float.NaN);
            m.Write(float.NaN);
         
            return m.ToArray();
        }
    }
}

[ClassNiceName("Acquire/adjust user: Temp")]
[RfWriteCommand(RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class AcquireAdjustDataUserTemp_RfLogger : AcquireAdjustDataUser_RfLogger, ISerializeWriteParameter
{
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            // Identical frame to the ADC variant except for the value type byte, which is Temp.
            m.Write(TimeoutMs);
            m.WriteByte((byte)AdjustCommand);
            m.WriteByte((byte)ValueType);
            m.WriteByte(Index);
            m.WriteByte(GetAdjustInfo);
            m.Write(AdjustAcquireDate);
            m.Write(RefValue);
            m.Write(float.NaN);
            m.Write(float.NaN);

            return m.ToArray();
        }
    }
}

/*
 * Builds the payloads for the generic adjust command set (acquire, adjust, read adjust info,
 * delete acquired and reset), each tied to one Modbus command. Every class lets the caller choose
 * the measurement type through AdjustValueType, which the overridden ValueType simply returns.
 * Every payload can optionally start with a probe communication timeout. After that come the value
 * type byte, the index byte and the command-specific fields. The read-info class serializes a
 * short request and hands the raw answer to the inherited parser.
 */
namespace galsaVex.Driver.AcquireAdjust_Generic;

[ClassNiceName("Adjust: Acquire [user]")]
[ModbusWriteCmd(ModBusCommand.Acquire)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
[AddTimeout(6000)]
public class AcquireDataUserGeneric : AcquireUser.AcquireDataUser, ISerializeWriteParameter
{
    /// <summary>
    /// Optional. When null, the payload starts directly at the value type byte.
    /// </summary>
    public ushort? ProbeCommunicationTimeoutMilliseconds { get; set; }
    
    public MeasurePointType AdjustValueType { get; set; }
    /// <summary>
    /// ValueType is not fixed by the class; it reflects whatever the caller stored in
    /// AdjustValueType.
    /// </summary>
    public override MeasurePointType ValueType => AdjustValueType;
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    public override DateTime AcquireDate { get; set; }
    public override float RefValue { get; set; }
    public float MeasureValue { get; set; }
    public float TempValue { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            // This check is why the frame has two shapes. If the timeout is present, for example
            // 2000, its ushort comes first and every later field is shifted by its size. If it is
            // null, the frame starts with the type byte.
            if(ProbeCommunicationTimeoutMilliseconds is not null)
            {
                m.Write(ProbeCommunicationTimeoutMilliseconds.Value);
            }
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(AcquireDate);
            m.Write(RefValue);
            // MeasureValue and TempValue are always written, with no NaN placeholders. The caller
            // must therefore set them deliberately, or their default of 0 is sent.
            m.Write(MeasureValue);
            m.Write(TempValue);

            return m.ToArray();
        }
    }
}

[ClassNiceName("Adjust: Adjust [user]")]
[ModbusWriteCmd(ModBusCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
[AddTimeout(35000)]
public class AdjustDataUserGeneric : AdjustUser.AdjustDataUser, ISerializeWriteParameter
{
    public ushort? ProbeCommunicationTimeoutMilliseconds { get; set; }
    
    public MeasurePointType AdjustValueType { get; set; }
    public override MeasurePointType ValueType => AdjustValueType;
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    /// <summary>
    /// The flag is serialized just before AdjustDate, so the adjust frame has no reference or
    /// measurement floats.
    /// </summary>
    public override bool DeleteAcquired { get; set; }
    public override DateTime AdjustDate { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            if(ProbeCommunicationTimeoutMilliseconds is not null)
            {
                m.Write(ProbeCommunicationTimeoutMilliseconds.Value);
            }
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(DeleteAcquired);
            m.Write(AdjustDate);

            return m.ToArray();
        }
    }
}

[ClassNiceName("Adjust: Read adjust info")]
[ModbusReadCmd(ModBusCommand.ReadAdjustInfo)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
[AddTimeout(5000)]
public class AdjustInfoGeneric : AdjustInfo.AdjustInfoData, ISerializeReadParameter, IDeserializeReadAnswer
{
    public ushort? ProbeCommunicationTimeoutMilliseconds { get; set; }

    public MeasurePointType AdjustValueType { get; set; }
    public override MeasurePointType ValueType => AdjustValueType;
    public override byte Index { get; set; }
    public override AdjustStatus Status { get; set; }
    public override byte MaxAcquireCount { get; set; }
    public override byte FactoryAdjustCount { get; set; }
    public override byte Factor { get; set; }
    public override DateTime FactoryAdjustDate { get; set; }
    /// <summary>
    /// These arrays start empty rather than null, so readers can enumerate them before an answer
    /// has been parsed.
    /// </summary>
    public override float[] FactoryAdjustRefs { get; set; } = new float[0];
    public override byte UserAdjustCount { get; set; }
    public override DateTime UserAdjustDate { get; set; }
    public override float[] UserAdjustRefs { get; set; } = new float[0];
    public override byte AcquiredCount { get; set; }
    public override AdjustInfo.AcquiredItem[] Acquired { get; set; } = new AdjustInfo.AcquiredItem[0];
    /// <summary>
    /// Passed to ParseAnswer together with the raw answer. It defaults to 0 and has to be set
    /// before DeserializeReadAnswer if the answer has leading bytes.
    /// </summary>
    public int AnswerOffset { get; set; }

    /// <summary>
    /// The read request carries only the optional timeout, the type byte and the index. Everything
    /// else in this class is filled in from the answer.
    /// </summary>
    public byte[] SerializeReadParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            if(ProbeCommunicationTimeoutMilliseconds is not null)
            {
                m.Write(ProbeCommunicationTimeoutMilliseconds.Value);
            }
            m.Write((byte)ValueType);
            m.Write(Index);

            return m.ToArray();
        }
    }
    public void DeserializeReadAnswer(byte[] data)
    {
        // All field decoding happens in the inherited ParseAnswer; this method only supplies the
        // offset.
        ParseAnswer(data, AnswerOffset);
    }
}

[ClassNiceName("Adjust: Delete acquired [user]")]
[ModbusWriteCmd(ModBusCommand.DeleteAcquired)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
[AddTimeout(5000)]
public class DeleteAcquiredDataUserGeneric : DeleteAcquiredUser.DeleteAcquiredDataUser, ISerializeWriteParameter
{
    public ushort? ProbeCommunicationTimeoutMilliseconds { get; set; }

    public MeasurePointType AdjustValueType { get; set; }
    public override MeasurePointType ValueType => AdjustValueType;
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    /// <summary>
    /// DeleteIndex goes after the fixed zero adjust-info byte and is the last field of the frame.
    /// </summary>
    public override byte DeleteIndex { get; set; }
    
    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            if(ProbeCommunicationTimeoutMilliseconds is not null)
            {
                m.Write(ProbeCommunicationTimeoutMilliseconds.Value);
            }
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            m.Write(DeleteIndex);
            
            return m.ToArray();
        }
    }
}

[ClassNiceName("Adjust: Reset [user]")]
[ModbusWriteCmd(ModBusCommand.ResetAdjust)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
[AddTimeout(20000)]
public class ResetAdjustDataUserGeneric : ResetAdjustUser.ResetAdjustDataUser, ISerializeWriteParameter
{
    public ushort? ProbeCommunicationTimeoutMilliseconds { get; set; }

    public MeasurePointType AdjustValueType { get; set; }
    public override MeasurePointType ValueType => AdjustValueType;
    public override byte Index { get; set; }
    public override byte GetAdjustInfo => 0;
    public override DateTime ResetDate { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using(MemoryStream m = new MemoryStream())
        {
            if(ProbeCommunicationTimeoutMilliseconds is not null)
            {
                m.Write(ProbeCommunicationTimeoutMilliseconds.Value);
            }
            m.Write((byte)ValueType);
            m.Write(Index);
            m.Write(GetAdjustInfo);
            // The reset frame ends with the reset date after the common three bytes.
            m.Write(ResetDate);
            
            return m.ToArray();
        }
    }
}

/*
 * Builds the RF adjust payload that resets the temperature user adjustment on RfLoggerPT100
 * firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: Temp")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class ResetAdjustDataUserTemp_RfLoggerTemp : ResetAdjustDataUser_RfLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// TimeoutMs and AdjustCommand come from the inherited RF logger user base. They are followed
    /// by the value type, Index, adjust info and ResetDate.
    /// </summary>
    public byte[] SerializeWriteParameter() {
        using var stream = new MemoryStream();
        stream.Write(TimeoutMs);
        stream.WriteByte((byte)AdjustCommand);
        stream.WriteByte((byte)ValueType);
        stream.WriteByte(Index);
        stream.WriteByte(GetAdjustInfo);
        stream.Write(ResetDate);
        return stream.ToArray();
    }
}

/*
 * Builds the RF adjust payload that resets the light user adjustment on RfMiniLoggerLight
 * firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: light")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
public class ResetAdjustDataUserLight_RfMiniLogger : ResetAdjustDataUser_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Light;

    /// <summary>
    /// Writes the inherited TimeoutMs and AdjustCommand, then the value type. Index and adjust info
    /// are always 0 through the mini-logger user base, and ResetDate follows.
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

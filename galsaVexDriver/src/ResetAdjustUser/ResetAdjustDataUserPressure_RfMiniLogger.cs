/*
 * Builds the RF adjust payload that resets the pressure user adjustment on RfMiniLoggerIxdalinBT
 * firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: Pressure")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class ResetAdjustDataUserPressure_RfMiniLogger : ResetAdjustDataUser_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Pressure;

    /// <summary>
    /// Writes the inherited TimeoutMs and AdjustCommand, then the value type. Index and adjust info
    /// are pinned to 0 by the mini-logger user base, and ResetDate closes the payload.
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

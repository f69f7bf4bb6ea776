/*
 * Builds the RF adjust payload that resets the temperature user adjustment on RfMiniLogger,
 * RfMiniLoggerIxdalinHT and RfMiniLoggerIxdalinBT firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: temp")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class ResetAdjustDataUserTemp_RfMiniLogger : ResetAdjustDataUser_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// Writes the inherited TimeoutMs and AdjustCommand, then the value type. Index and adjust info
    /// are always 0 through the mini-logger user base, and ResetDate comes last.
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

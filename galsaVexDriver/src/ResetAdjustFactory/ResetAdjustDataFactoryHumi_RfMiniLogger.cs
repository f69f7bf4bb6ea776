/*
 * Builds the RF adjust payload that resets the humidity factory adjustment on
 * RfMiniLoggerIxdalinHT firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: humi")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
public class ResetAdjustDataFactoryHumi_RfMiniLogger : ResetAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Humi;

    /// <summary>
    /// Starts with the 500 ms timeout and the reset command from the RF base. Then come the value
    /// type, Index and adjust info (pinned to 0 by the mini-logger base), and ResetDate.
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

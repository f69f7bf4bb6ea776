/*
 * Builds the RF adjust payload that resets the temperature factory adjustment on RfLoggerPT100
 * firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: Temp")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
public class ResetAdjustDataFactoryTemp_RfLogger : ResetAdjustDataFactory_RfLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// Writes TimeoutMs, the command and the value type first. Then comes Index, which this RF
    /// logger base lets callers set, followed by adjust info 0 and ResetDate.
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

/*
 * Builds the RF adjust payload that resets the temperature factory adjustment on RfMiniLogger,
 * RfMiniLoggerIxdalinHT and RfMiniLoggerIxdalinBT firmware.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: temp")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class ResetAdjustDataFactoryTemp_RfMiniLogger : ResetAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// Writes the 500 ms timeout and reset command from the RF base, then the value type. Index and
    /// adjust info are both forced to 0 by the mini-logger base, and ResetDate comes last.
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

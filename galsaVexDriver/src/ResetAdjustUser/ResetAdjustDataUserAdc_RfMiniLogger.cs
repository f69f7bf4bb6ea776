/*
 * Builds the RF adjust payload that resets the ADC user adjustment on RfMiniLoggerAdc firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: adc")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
public class ResetAdjustDataUserAdc_RfMiniLogger : ResetAdjustDataUser_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Adc;

    /// <summary>
    /// Writes the inherited TimeoutMs and AdjustCommand first. Then comes the value type, Index and
    /// adjust info (both 0 via the mini-logger user base), then ResetDate.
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

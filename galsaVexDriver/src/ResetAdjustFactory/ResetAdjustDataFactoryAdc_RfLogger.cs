/*
 * Builds the RF adjust payload that resets the ADC factory adjustment on RfLoggerAdc firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: adc")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
public class ResetAdjustDataFactoryAdc_RfLogger : ResetAdjustDataFactory_RfLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Adc;

    /// <summary>
    /// The payload is TimeoutMs (500, from the RF base), the command byte, the value type, the
    /// caller-settable Index, adjust info 0, then ResetDate.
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

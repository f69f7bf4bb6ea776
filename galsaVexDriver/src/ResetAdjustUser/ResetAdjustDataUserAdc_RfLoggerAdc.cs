/*
 * Builds the RF adjust payload that resets the ADC user adjustment on RfLoggerAdc firmware.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser;

[ClassNiceName("Reset user adjust: adc")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
public class ResetAdjustDataUserAdc_RfLoggerAdc : ResetAdjustDataUser_RfLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Adc;

    /// <summary>
    /// TimeoutMs and AdjustCommand come from the inherited user-reset base. They are followed by
    /// the value type, Index, adjust info and ResetDate, in that order.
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

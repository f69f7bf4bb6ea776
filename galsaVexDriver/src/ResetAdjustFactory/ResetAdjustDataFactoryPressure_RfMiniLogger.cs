/*
 * Builds the RF adjust payload that resets the pressure factory adjustment on
 * RfMiniLoggerIxdalinBT firmware.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: Pressure")]
[RfWriteCommand(Enums.RfCommand.Adjust)]
[FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
public class ResetAdjustDataFactoryPressure_RfMiniLogger : ResetAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Pressure;

    /// <summary>
    /// Starts with the 500 ms timeout and reset command supplied by the RF base, then the value
    /// type. Index and adjust info are always 0 through the mini-logger base, and ResetDate comes
    /// last.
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

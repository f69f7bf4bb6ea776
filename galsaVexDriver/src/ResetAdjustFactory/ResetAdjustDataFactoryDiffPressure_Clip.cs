/*
 * Builds the Modbus payload that resets the differential-pressure factory adjustment on
 * Clip_DiffPress firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: diff pressure")]
[ModbusWriteCmd(ModBusCommand.ResetAdjustFactory)]
[FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
[AddTimeout(15000)]
public class ResetAdjustDataFactoryDiffPressure_Clip : ResetAdjustDataFactory_Clip, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.DiffPressure;

    /// <summary>
    /// Same four-field layout as the CO2 Clip request; only the value-type byte differs. Index and
    /// adjust info are always 0 through the Clip base, followed by ResetDate.
    /// </summary>
    public byte[] SerializeWriteParameter() {
        using var stream = new MemoryStream();
        stream.WriteByte((byte)ValueType);
        stream.WriteByte(Index);
        stream.WriteByte(GetAdjustInfo);
        stream.Write(ResetDate);
        return stream.ToArray();
    }
}

/*
 * Builds the Modbus payload that resets the CO2 factory adjustment on Clip_CO2 firmware.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: CO2")]
[ModbusWriteCmd(ModBusCommand.ResetAdjustFactory)]
[FirmwareIdIdentify(FirmwareID.Clip_CO2)]
[AddTimeout(15000)]
public class ResetAdjustDataFactoryCO2_Clip : ResetAdjustDataFactory_Clip, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.CO2;

    /// <summary>
    /// Unlike the RF variants, there is no timeout or command prefix. The payload is the value
    /// type, Index and adjust info (both fixed at 0 by the Clip base), then ResetDate.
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

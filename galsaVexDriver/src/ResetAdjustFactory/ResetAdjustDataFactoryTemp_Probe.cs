/*
 * Builds the Modbus payload that resets the temperature factory adjustment on HCD, HCD_IC,
 * HCD_LDP, TCD, HC2A, HF32A and HF3A probes.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: temp")]
[ModbusWriteCmd(ModBusCommand.ResetAdjustFactory)]
[FirmwareIdIdentify(FirmwareID.HCD)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
[FirmwareIdIdentify(FirmwareID.TCD)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
[AddTimeout(15000)]
public class ResetAdjustDataFactoryTemp_Probe : ResetAdjustDataFactory_Probe, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Temp;

    /// <summary>
    /// Same layout as the humidity probe request except for the value-type byte. Index and adjust
    /// info are fixed at 0, followed by ResetDate, which is stamped at construction unless
    /// reassigned.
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

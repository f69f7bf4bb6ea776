/*
 * Builds the Modbus payload that resets the humidity factory adjustment on HCD, HCD_IC, HCD_LDP
 * and HC2A probes. HF32A and HF3A use a subclass that also reads the answer.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust: humi")]
[ModbusWriteCmd(ModBusCommand.ResetAdjustFactory)]
[FirmwareIdIdentify(FirmwareID.HCD)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[AddTimeout(15000)]
public class ResetAdjustDataFactoryHumi_Probe : ResetAdjustDataFactory_Probe, ISerializeWriteParameter {
    public override MeasurePointType ValueType => MeasurePointType.Humi;

    /// <summary>
    /// The payload is the value type, Index and adjust info (both pinned to 0 by the Probe base),
    /// then ResetDate, which is stamped at construction unless reassigned.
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

/*
 * Extends the humidity probe reset for HF32A and HF3A firmware by decoding the device's reply into
 * ResetStatus.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class ResetAdjustDataFactoryHumi_HF3A : ResetAdjustDataFactoryHumi_Probe, IDeserializeWriteAnswer {
    public AdjustFlag? ResetStatus { get; private set; }

    public void DeserializeWriteAnswer(byte[] data) {
        // A null reply is replaced by an empty array. ResetStatus is the first byte cast to
        // AdjustFlag and stays null until this method runs.
        using var stream = new MemoryStream(data ?? Array.Empty<byte>());
        ResetStatus = (AdjustFlag)stream.ReadBYTE();
    }
}

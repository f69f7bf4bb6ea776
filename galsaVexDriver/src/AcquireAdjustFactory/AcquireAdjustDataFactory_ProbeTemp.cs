/*
 * Temperature probe payloads for the HC2A, TCD, HF32A and HF3A firmwares over Modbus. A shared
 * abstract pins ValueType to Temp. Both concrete classes write type, index, info byte, date,
 * reference value and two floats. The direct variant sends NaN in both float slots. The with-value
 * variant puts the measured temperature in the first slot, keeps NaN in the second, and carries an
 * AddTimeout of 1000.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireDataFactoryTemp_Probe : AcquireAdjustDataFactory_Probe
    {
        public override MeasurePointType ValueType => MeasurePointType.Temp;
    }

    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory: temp")]
    public class AcquireDataFactoryTempDirect_Probe : AcquireDataFactoryTemp_Probe, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            stream.Write((byte)ValueType);
            // Index serializes as 0 because the probe base drops assignments to it.
            stream.Write(Index);
            stream.Write(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }

    /// <summary>
    /// Same firmware tags as the direct variant; AddTimeout(1000) marks this request as needing the
    /// longer timeout.
    /// </summary>
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory: temp with value")]
    [AddTimeout(1000)]
    public class AcquireDataFactoryTempWithValue_Probe : AcquireDataFactoryTemp_Probe, IAcquireAdjustDataFactoryWithMeasure_Base, ISerializeWriteParameter
    {
        public float MeasureValue { get; set; }
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            stream.Write((byte)ValueType);
            stream.Write(Index);
            stream.Write(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            // Sent in the first trailing slot. The second slot stays NaN, since there is no
            // temperature field for a temperature adjustment.
            stream.Write(MeasureValue);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
}

/*
 * Humidity probe payloads for the HC2A, HF32A and HF3A firmwares over Modbus. A shared abstract
 * pins ValueType to Humi. Two concrete classes serialize the same seven-field layout: type, index,
 * info byte, date, reference value and two trailing floats. The direct variant sends NaN in both
 * trailing slots. The with-value variant fills them with the measured humidity and temperature and
 * carries an AddTimeout of 1000.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireAdjustDataFactoryHumi_Probe : AcquireAdjustDataFactory_Probe
    {
        public override MeasurePointType ValueType => MeasurePointType.Humi;
    }

    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory: humi")]
    public class AcquireAdjustDataFactoryHumiDirect_Probe : AcquireAdjustDataFactoryHumi_Probe, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            stream.Write((byte)ValueType);
            // Index is always 0 here, because the probe base ignores assignments to it.
            stream.Write(Index);
            stream.Write(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            // The two NaN floats keep the payload the same length as the with-value variant.
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
    
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory: humi with value")]
    [AddTimeout(1000)]
    public class AcquireDataFactoryHumiWithValue_Probe : AcquireAdjustDataFactoryHumi_Probe, IAcquireAdjustDataFactoryWithMeasure_Base,ISerializeWriteParameter,IAcquireAdjustDataFactoryWithTemp_Base
    {
        /// <summary>
        /// Sent in the slot the direct variant fills with the first NaN; TempMeasureValue takes the
        /// second.
        /// </summary>
        public float MeasureValue { get; set; }
        public float TempMeasureValue { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            stream.Write((byte)ValueType);
            stream.Write(Index);
            stream.Write(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            // Order must stay in step with the direct variant: measured humidity first, then the
            // temperature measured alongside it.
            stream.Write(MeasureValue);
            stream.Write(TempMeasureValue);

            return stream.ToArray();
        }
    }
}

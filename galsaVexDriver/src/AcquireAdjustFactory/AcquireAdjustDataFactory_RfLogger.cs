/*
 * RF logger factory payloads for the ADC and PT100 firmwares. Unlike the probe and mini-logger
 * bases, the shared abstract keeps Index as a real settable property, so callers can pick a
 * channel. The info byte is fixed at 0. Each concrete class writes the RF frame: timeout, adjust
 * command, type, index, info byte, date, reference value and two NaN floats. The two classes
 * differ only in ValueType and firmware tag.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;

namespace galsaVex.Driver.AcquireAdjustFactory
{

    public abstract class AcquireAdjustDataFactory_RfLogger : AcquireAdjustDataFactoryRf
    {

        /// <summary>
        /// A real settable property, so the value a caller assigns reaches the payload unchanged.
        /// </summary>
        public override Byte Index { get; set; }

        public override Byte GetAdjustInfo => 0;

        public override DateTime AdjustAcquireDate { get; set; }
        public override float RefValue { get; set; }
    }

    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: adc")]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class AcquireAdjustDataFactoryAdc_RfLogger : AcquireAdjustDataFactory_RfLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Adc;

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // The frame opens with the 500 ms timeout inherited from AcquireAdjustDataFactoryRf,
            // followed by the adjust command byte, ahead of the measurement header.
            stream.Write(TimeoutMs);
            stream.WriteByte((Byte)AdjustCommand);
            stream.WriteByte((byte)ValueType);
            stream.WriteByte(Index);
            stream.WriteByte(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            // Two NaN floats pad the trailing value slots, matching the length of the other
            // factory layouts.
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }

    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: Temp")]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class AcquireAdjustDataFactoryTemp_RfLogger : AcquireAdjustDataFactory_RfLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Temp;

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            stream.Write(TimeoutMs);
            stream.WriteByte((Byte)AdjustCommand);
            stream.WriteByte((byte)ValueType);
            stream.WriteByte(Index);
            stream.WriteByte(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
}

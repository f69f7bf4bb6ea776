/*
 * RF mini-logger factory payloads. An abstract base pins Index and the info byte to 0. One
 * concrete class per measure type (humidity, temperature, light, ADC, pressure) writes the RF
 * frame: timeout, adjust command, type, index, info byte, date, reference value and two NaN
 * floats. These classes differ only in ValueType and in the firmware IDs they are tagged for. One
 * class breaks the pattern: a Modbus payload that does not derive from the factory base and holds
 * only the date, reference value and one NaN float.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;

namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireAdjustDataFactory_RfMiniLogger : AcquireAdjustDataFactoryRf
    {
        /// <summary>
        /// Reads 0 and discards writes, so every mini-logger RF frame carries index 0 whatever the
        /// caller sets.
        /// </summary>
        public override Byte Index 
        { 
            get => 0; 
            set {}
        }
        public override Byte GetAdjustInfo => 0;
        public override DateTime AdjustAcquireDate { get; set; }
        public override float RefValue { get; set; }
    }

    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: humi")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class AcquireAdjustDataFactoryHumi_RfMiniLogger : AcquireAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Humi;

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // The 500 ms timeout and command byte come from AcquireAdjustDataFactoryRf and precede
            // the measurement header.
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

    /// <summary>
    /// Temperature is the one mini-logger measure tagged for three firmwares: plain, IxdalinHT and
    /// IxdalinBT.
    /// </summary>
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: temp")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireAdjustDataFactoryTemp_RfMiniLogger : AcquireAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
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
            // As in every RF layout here, the two trailing float slots are sent as NaN.
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }

    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: light")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    public class AcquireAdjustDataFactoryLight_RfMiniLogger : AcquireAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Light;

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
    
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: adc")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AcquireAdjustDataFactoryAdc_RfMiniLogger : AcquireAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Adc;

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
    
    /// <summary>
    /// Modbus variant for the plain, DI, ADC and light mini-logger firmwares. It has no ValueType,
    /// Index or info byte, and it does not inherit from AcquireAdjustDataFactory.
    /// </summary>
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory: device value ")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    public class AcquireAdjustDataFactoryDeviceValue_RfMiniLogger_MODBUS : ISerializeWriteParameter
    {
        /// <summary>
        /// Repeats the factory base's date stamp, since this class does not derive from it.
        /// </summary>
        public AcquireAdjustDataFactoryDeviceValue_RfMiniLogger_MODBUS()
        {
            AdjustAcquireDate = DateTime.UtcNow;
        }
        public DateTime AdjustAcquireDate { get; set; }
        public float RefValue { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();
            
            // The payload is just date, reference value and one NaN float, with no type or index
            // header in front.
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
    
        
    /// <summary>
    /// Pressure adjustment, tagged only for the IxdalinBT firmware.
    /// </summary>
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust factory: Pressure")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireAdjustDataFactoryPressure_RfMiniLogger : AcquireAdjustDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Pressure;

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // Same RF frame as the other mini-logger classes; only the type byte differs.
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

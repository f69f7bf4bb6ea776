/*
 * Builds the Modbus payload for a factory acquire/adjust on the tagged LAN, RF and WiFi firmwares.
 * It stands alone rather than deriving from the abstract factory base. Callers fill the settable
 * fields, then call SerializeWriteParameter to get the bytes.
 */
using System;
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustFactory
{
    [ModbusWriteCmd(ModBusCommand.AcquireAdjustFactory)]
    [ClassNiceName("Acquire/adjust factory")]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class AcquireAdjustDataFactory_Lan : ISerializeWriteParameter
    {
        public MeasurePointType ValueType { get; set; }
        public Byte Index { get; set; }
        public Byte GetAdjustInfo => 0x00;
        /// <summary>
        /// No constructor sets this, so it stays DateTime.MinValue unless the caller assigns it.
        /// </summary>
        public DateTime AdjustAcquireDate { get; set; }
        public float RefValue { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();
            
            // Field order is type byte, index, info byte, date, reference value, then two NaN
            // floats. The probe "with value" classes put measured values in those last two slots.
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

/*
 * Converts the probe calibration table between bytes and objects. A read answer is unpacked into
 * ten CalibrationPoint entries, and a single point tagged with a page and an index is packed for
 * writing. The reader and the writer use one shared entry layout.
 */
using System;
using System.Linq;
using System.IO;
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.Calibration
{
    [ClassNiceName("Calibration (Read)")]
    [ModbusReadCmd(ModBusCommand.ReadCalibration)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    public class CalibrationData_Probe
        : IDeserializeReadAnswer
    {
        /// <summary>
        /// Ten slots, each null until DeserializeReadAnswer fills every one of them.
        /// </summary>
        public CalibrationPoint[] Calibrations { get; set; } = new CalibrationPoint[10];


        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new System.IO.MemoryStream(data))
            {
                // The leading byte is read and thrown away, and the ten entries begin right after
                // it.
                ms.ReadByte();

                for (int index = 0; index < 10; index++)
                {
                    Calibrations[index] = ReadCalibrationEntry(ms);
                }
            }
        }

        /// <summary>
        /// Object initializers run in source order, so each entry is read as timestamp, measured
        /// humidity, reference humidity, measured temperature, then reference temperature.
        /// </summary>
        private CalibrationPoint ReadCalibrationEntry(MemoryStream ms)
        {
            return new CalibrationPoint()
            {
                TimeStamp = ms.ReadDateTime(),
                HumiMeasured = ms.ReadFloat(),
                HumiRef = ms.ReadFloat(),
                TempMeasured = ms.ReadFloat(),
                TempRef = ms.ReadFloat()
            };
        }
    }

    public class CalibrationPoint
    {
        public DateTime TimeStamp { get; set; }
        public float HumiRef { get; set; }
        public float HumiMeasured { get; set; }
        public float TempRef { get; set; }
        public float TempMeasured { get; set; }

        /// <summary>
        /// Uses the same field order as ReadCalibrationEntry, so changing only one of the two
        /// breaks the round trip.
        /// </summary>
        public void Serialize(MemoryStream ms)
        {
            ms.Write(TimeStamp);
            ms.Write(HumiMeasured);
            ms.Write(HumiRef);
            ms.Write(TempMeasured);
            ms.Write(TempRef);
        }
    }

    [ClassNiceName("Calibration (Write)")]
    [ModbusWriteCmd(ModBusCommand.WriteCalibration)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    public class WriteCalibration_Probe
        :  CalibrationPoint, ISerializeWriteParameter
    {
        public byte Page { get; set; }
        public byte Index { get; set; }

        /// <summary>
        /// The payload is Page, then Index, then the inherited point fields written by Serialize.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(Page);
                ms.Write(Index);
                Serialize(ms);
                return ms.ToArray();
            }
        }
    }

}

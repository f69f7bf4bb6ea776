/*
 * Parses raw measurement answers from probe and Wi-Fi logger devices into typed properties, one
 * class per layout, each reading a MemoryStream in a fixed field order. Attributes bind each class
 * to the raw-values read command and to the firmware IDs it applies to; neither class writes data
 * back.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RawValues
{
    /// <summary>
    /// One layout shared by three firmware IDs, each added by its own attribute.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadRawValues)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    public class RawValuesData_Probe : RawValuesData, IDeserializeReadAnswer
    {
        public uint CountsH { get; set; }
        public float RawH { get; set; }
        public float Lin { get; set; }
        public float Just { get; set; }
        public float Tk { get; set; }
        public float HumiValue { get; set; }
        /// <summary>
        /// Computed on each access rather than read from the answer: with RawH 40.0, Lin 1.5 and
        /// Just -0.5 it returns 41.0. Tk is not part of the sum.
        /// </summary>
        public float HumiBase => RawH + Lin + Just;
        public uint CountsT { get; set; }
        public float ResT { get; set; }
        public float RawT { get; set; }
        public float AdjT { get; set; }
        public float Temp { get; set; }

        /// <summary>
        /// Eleven fields: a humidity block (counts, raw, lin, just, tk, value) followed by a
        /// temperature block (counts, resistance, raw, adjusted, temperature).
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                CountsH = mem.ReadUInt();
                RawH = mem.ReadFloat();
                Lin = mem.ReadFloat();
                Just = mem.ReadFloat();
                Tk = mem.ReadFloat();
                HumiValue = mem.ReadFloat();
                CountsT = mem.ReadUInt();
                ResT = mem.ReadFloat();
                RawT = mem.ReadFloat();
                AdjT = mem.ReadFloat();
                Temp = mem.ReadFloat();
            }
        }
    }

    [ModbusReadCmd(ModBusCommand.ReadRawValues)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class RawValuesData_WifiLogger : RawValuesData, IDeserializeReadAnswer
    {
        #region Properties

        /// <summary>
        /// Private setters, so these values come only from DeserializeReadAnswer.
        /// </summary>
        public AdjustADCWlanMode TResistorRange { get; private set; }
        public float TCounts { get; private set; }
        public float TVoltage { get; private set; }
        public float TResistor { get; private set; }
        public float TResistorAmbCorr { get; private set; }
        public float TR25AB { get; private set; }
        public float TSensorDataFile { get; private set; }
        public float TFactoryAdjust { get; private set; }
        public float TUserAdjust { get; private set; }

        #endregion Properties Methods

        #region IDeserializeReadAnswer Methods

        /// <summary>
        /// One range byte cast to its enum, then eight floats in declaration order; counts are read
        /// as a float here, unlike the uint counts of the probe layout.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                TResistorRange = (AdjustADCWlanMode)mem.ReadBYTE();
                TCounts = mem.ReadFloat();
                TVoltage = mem.ReadFloat();
                TResistor = mem.ReadFloat();
                TResistorAmbCorr = mem.ReadFloat();
                TR25AB = mem.ReadFloat();
                TSensorDataFile = mem.ReadFloat();
                TFactoryAdjust = mem.ReadFloat();
                TUserAdjust = mem.ReadFloat();
            }
        }

        #endregion IDeserializeReadAnswer Methods
    }
}

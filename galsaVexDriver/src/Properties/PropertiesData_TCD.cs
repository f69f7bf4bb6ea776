/*
 * Carries the settings block of a TCD-firmware device between its raw Modbus payload and its
 * properties. DeserializeReadAnswer reads the fields in a fixed sequence and
 * SerializeWriteParameter writes the same sequence back, with both text fields 20 wide and the
 * three PT100 coefficients as doubles at the end. Values held in private fields are not exposed by
 * this class; they are only kept from a read so the next write sends them back unchanged.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(Enums.ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(Enums.FirmwareID.TCD, 1)]
    public class PropertiesData_TCD : PropertiesData,
                                      IPropertiesData_Modbus_RTU,
                                      IPropertiesData_TempSimulation,
                                      IPropertiesData_PT100,
                                      IPropertiesData_TcdGeneral,
                                      IDeserializeReadAnswer,
                                      ISerializeWriteParameter
    {
        private LowPowerMode LowPowerMode;
        private bool CondensationWarning;
        private bool CableCompensation;
        private string Description;
        private ProbeCalculation Calculation;
        private bool HumiSimulationEnable;
        private float HumiSimulationValue;
        public bool TempSimulationEnable { get; set; }
        public float TempSimulationValue { get; set; }
        private bool HumiLimit;
        public byte Address { get; set; }
        public ModbusByteOrderType ModbusByteOrder { get; set; }
        public string FreeText { get; set; }
        public byte TempFilter { get; set; }

        private byte HumiFilter;
        public double PT100CoeffA { get; set; }
        public double PT100CoeffB { get; set; }
        public double PT100CoeffC { get; set; }

        #region IDeserializeReadAnswer
        /// <summary>
        /// Fields must be read in the same order SerializeWriteParameter writes them, starting with
        /// Calculation at the first byte.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                Calculation = (ProbeCalculation)ms.ReadBYTE();
                HumiSimulationEnable = ms.ReadBool();
                HumiSimulationValue = ms.ReadFloat();
                TempSimulationEnable = ms.ReadBool();
                TempSimulationValue = ms.ReadFloat();
                Address = ms.ReadBYTE();
                HumiLimit = ms.ReadBool();
                ModbusByteOrder = (ModbusByteOrderType)ms.ReadBYTE();
                TempFilter = ms.ReadBYTE();
                HumiFilter = ms.ReadBYTE();
                Description = ms.ReadString(20);
                FreeText = ms.ReadString(20);
                // Unlike the other byte reads, this one uses Stream.ReadByte, which returns an int
                // and gives -1 past the end of data; the byte cast turns that into 255 before the
                // enum cast.
                LowPowerMode = (LowPowerMode)(byte)ms.ReadByte();
                CondensationWarning = ms.ReadBool();
                CableCompensation = ms.ReadBool();
                PT100CoeffA = ms.ReadDouble();
                PT100CoeffB = ms.ReadDouble();
                PT100CoeffC = ms.ReadDouble();
            }
        }
        #endregion

        #region ISerializeWriteParameter
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((byte)Calculation);
                ms.Write(HumiSimulationEnable);
                ms.Write(HumiSimulationValue);
                ms.Write(TempSimulationEnable);
                ms.Write(TempSimulationValue);
                ms.Write(Address);
                ms.Write(HumiLimit);
                ms.Write((byte)ModbusByteOrder);
                // Stream.WriteByte appends exactly one byte, matching the single byte ReadBYTE
                // consumes for each filter on the read side.
                ms.WriteByte(TempFilter);
                ms.WriteByte(HumiFilter);
                // Both strings use width 20 here and in the reads, which keeps LowPowerMode and
                // the fields after it at the same offsets.
                ms.Write(Description, 20);
                ms.Write(FreeText, 20);
                ms.Write((byte)LowPowerMode);
                ms.Write(CondensationWarning);
                ms.Write(CableCompensation);
                ms.Write(PT100CoeffA);
                ms.Write(PT100CoeffB);
                ms.Write(PT100CoeffC);

                return ms.ToArray();
            }
        }
        #endregion
    }
}

/*
 * Holds the seven settings of an HCD_LDP device and converts them to and from the
 * properties-command payload; the read and write methods must keep one identical field order.
 */
using galsaVex.Enums;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// These attributes bind the class to FirmwareID.HCD_LDP with id value 1, using the same read
    /// and write properties commands as the other property classes.
    /// </summary>
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.HCD_LDP, 1)]
    public class PropertiesData_HCD_LDP : PropertiesData, IPropertiesData_Modbus_RTU, IPropertiesData_HumiSimulation, IPropertiesData_TempSimulation, IPropertiesData_ProbeCalculation, IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public ProbeCalculation Calculation { get; set; }
        public bool HumiSimulationEnable { get; set; }
        public float HumiSimulationValue { get; set; }
        public bool TempSimulationEnable { get; set; }
        public float TempSimulationValue { get; set; }
        public byte Address { get; set; }
        public bool HumiLimit { get; set; }

        /// <summary>
        /// The layout starts with the calculation byte, with no property id or text fields before
        /// it; each read advances the stream in the order SerializeWriteParameter writes.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream stream = new(data))
            {
                // An enum cast accepts any byte, so undefined calculation values are kept as they
                // are.
                Calculation = (ProbeCalculation)stream.ReadBYTE();
                HumiSimulationEnable = stream.ReadBool();
                HumiSimulationValue = stream.ReadFloat();
                TempSimulationEnable = stream.ReadBool();
                TempSimulationValue = stream.ReadFloat();
                Address = stream.ReadBYTE();
                HumiLimit = stream.ReadBool();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream stream = new())
            {
                stream.Write((byte)Calculation);
                stream.Write(HumiSimulationEnable);
                stream.Write(HumiSimulationValue);
                stream.Write(TempSimulationEnable);
                stream.Write(TempSimulationValue);
                // This is a single byte, paired with ReadBYTE in DeserializeReadAnswer; widening
                // it here would shift HumiLimit.
                stream.Write(Address);
                stream.Write(HumiLimit);
                return stream.ToArray();
            }
        }
    }
}

/*
 * Holds a probe's calculation mode, Humi and Temp simulation enable/value pairs, a one-byte
 * address and the HumiLimit flag, for firmware HCD with property id 1. DeserializeReadAnswer and
 * SerializeWriteParameter walk these seven fields in one shared order, with no header or length.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.HCD, 1)]
    public class PropertiesData_Probe : PropertiesData,
        IPropertiesData_Modbus_RTU,
        IPropertiesData_HumiSimulation,
        IPropertiesData_TempSimulation,
        IPropertiesData_ProbeCalculation,
        IDeserializeReadAnswer,
        ISerializeWriteParameter
    {
        public ProbeCalculation Calculation { get; set; }
        public bool HumiSimulationEnable { get; set; }
        public float HumiSimulationValue { get; set; }
        public bool TempSimulationEnable { get; set; }
        public float TempSimulationValue { get; set; }
        /// <summary>
        /// Address is one raw byte on the wire; no range is applied here.
        /// </summary>
        public byte Address { get; set; }
        public bool HumiLimit { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                // PropertiesData_Probe_2 starts with these same seven fields in this order, so
                // keep both classes in step when this layout changes.
                Calculation = (ProbeCalculation)mem.ReadBYTE();
                HumiSimulationEnable = mem.ReadBool();
                HumiSimulationValue = mem.ReadFloat();
                TempSimulationEnable = mem.ReadBool();
                TempSimulationValue = mem.ReadFloat();
                Address = mem.ReadBYTE();
                HumiLimit = mem.ReadBool();
            }
        }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                mem.Write((byte)Calculation);
                mem.Write(HumiSimulationEnable);
                mem.Write(HumiSimulationValue);
                mem.Write(TempSimulationEnable);
                mem.Write(TempSimulationValue);
                mem.Write(Address);
                mem.Write(HumiLimit);
                return mem.ToArray();
            }
        }
    }
}

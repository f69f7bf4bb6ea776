/*
 * Uses the same probe block as PropertiesData_Probe with two fields appended: a UInt16 PropertyId
 * and the Modbus float byte order. The class is selected by property id 2 of firmware HCD.
 * DeserializeReadAnswer stores the PropertyId it reads in a private field, while
 * SerializeWriteParameter always writes the constant 2 in that slot. The first seven fields must
 * stay identical in order to the id 1 layout.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.HCD, 2)]
    public class PropertiesData_Probe_2 : PropertiesData,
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
        public byte Address { get; set; }
        public bool HumiLimit { get; set; }
        /// <summary>
        /// Private and set only by DeserializeReadAnswer; no property exposes it.
        /// </summary>
        private UInt16 PropertyId;
        public ModbusFloatOrderType ModbusByteOrder { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Calculation = (ProbeCalculation)mem.ReadBYTE();
                HumiSimulationEnable = mem.ReadBool();
                HumiSimulationValue = mem.ReadFloat();
                TempSimulationEnable = mem.ReadBool();
                TempSimulationValue = mem.ReadFloat();
                Address = mem.ReadBYTE();
                HumiLimit = mem.ReadBool();
                PropertyId = mem.ReadUShort();
                ModbusByteOrder = (ModbusFloatOrderType)mem.ReadBYTE();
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
                // Written as the constant 2 whatever PropertyId holds, matching the 2 in the
                // class's identify attribute. The ushort cast picks the write that pairs with
                // ReadUShort on the read side.
                mem.Write((ushort)2);
                mem.Write((byte)ModbusByteOrder);
                return mem.ToArray();
            }
        }
    }
}

/*
 * Converts the RF mini logger's settings to and from a byte payload for the Modbus ReadProperties
 * and WriteProperties commands, keyed to FirmwareID.RfMiniLogger with the value 1. The layout is
 * two boolean flags, two unnamed single-value slots, three floats for the NTC parameters and
 * simulated temperature, then battery capacity. DeserializeReadAnswer and SerializeWriteParameter
 * walk this same sequence, with the two slots discarded on read and filled with zero on write.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    [ModbusReadCmd(ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(FirmwareID.RfMiniLogger, 1)]
    public class PropertiesData_RfMiniLogger : PropertiesData, 
        IPropertiesData_TempSimulation,
        IPropertiesData_NTCParams,
        IPropertiesData_BatteryCapacity,
        IDeserializeReadAnswer, 
        ISerializeWriteParameter
    {
        public bool TempSimulationEnable { get; set; }
        public bool LedFlashEnable { get; set; }
        public float NTCR25 { get; set; }
        public float NTCBConst { get; set; }
        public float TempSimulationValue { get; set; }
        public ushort BatteryCapacity { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream r = new MemoryStream(data))
            {
                // The two flags are read first and in this order; LedFlashEnable has no other use
                // in this class beyond being carried through.
                TempSimulationEnable = r.ReadBool();
                LedFlashEnable = r.ReadBool();
                // These two reads are discarded. They advance the stream past two slots, so NTCR25
                // is read from the correct offset.
                r.ReadBYTE();
                r.ReadBYTE();
                // NTCR25, NTCBConst and TempSimulationValue are three consecutive floats, followed
                // by BatteryCapacity as the last field.
                NTCR25 = r.ReadFloat();
                NTCBConst = r.ReadFloat();
                TempSimulationValue = r.ReadFloat();
                BatteryCapacity = r.ReadUShort();
            }
        }


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream w = new MemoryStream())
            {
                // Booleans go through the bool Write overload, which must match ReadBool's width
                // for the offsets to agree.
                w.Write(TempSimulationEnable);
                w.Write(LedFlashEnable);
                // Two zero bytes fill the slots that DeserializeReadAnswer skips. Dropping them
                // would shift every float that follows.
                w.WriteByte(0);
                w.WriteByte(0);
                w.Write(NTCR25);
                w.Write(NTCBConst);
                w.Write(TempSimulationValue);
                w.Write(BatteryCapacity);
                return w.ToArray();
            }
        }

    }
}

/*
 * Parses the HC2A answer to the get-DAC-setting command. The answer is a four-field header
 * followed by as many output entries as fit in the remaining bytes.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.GetDacSettings
{
    [ModbusReadCmd(ModBusCommand.GetDacSetting)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    public class DacSetting_HC2A : DacSettingData, IDeserializeReadAnswer
    {
        public override Enums.ErrorValue FixErrorSelection { get; set; }
        public override Enums.UnitType SiImperialSelection { get; set; }
        public override bool LoadFactor { get; set; }
        public override byte NumberOfValues { get; set; }
        public override OutputSettings[] OutputValues { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var ms = new System.IO.MemoryStream(data))
            {
                // On the wire, the header order is error selection, value count, unit selection,
                // then load factor, which differs from the order in which the properties are
                // declared.
                FixErrorSelection = (Enums.ErrorValue)ms.ReadBYTE();
                NumberOfValues = ms.ReadBYTE();
                SiImperialSelection = (Enums.UnitType)ms.ReadBYTE();
                LoadFactor = ms.ReadBool();

                // The entry count comes from the remaining length, not from NumberOfValues, and
                // integer division drops any partial tail. For example, 30 bytes after the header
                // gives 30 / 14 = 2 entries, and the last 2 bytes are never read.
                var entries = (ms.Length - ms.Position) / 14;
                OutputValues = new OutputSettings[entries];
                for (int i = 0; i < OutputValues.Length ; i++)
                {
                    OutputValues[i] = new OutputSettings()
                    {
                        OutputSelection = (Enums.OutputSelection)ms.ReadBYTE(),
                        OutputRange = (Enums.OutputRange)ms.ReadBYTE(),
                        OutputScalingHigh = ms.ReadFloat(),
                        OutputScalingLow = ms.ReadFloat(),
                        OutputFixErrorValue = ms.ReadFloat()
                    };

                }

            }
        }
    }
}

/*
 * Decodes the Analog_Frontend raw values answer into four ADC channel counts, read as consecutive
 * signed ints for channels 1 to 4.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RawValues
{
    [ModbusReadCmd (ModBusCommand.ReadRawValues)]
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class RawValuesData_Probe_Analog_Frontend : RawValuesData, IDeserializeReadAnswer
    {
        public int Counts_ADC_CH1 { get; set; }

        public int Counts_ADC_CH2 { get; set; }

        public int Counts_ADC_CH3 { get; set; }

        public int Counts_ADC_CH4 { get; set; }

        public void DeserializeReadAnswer (byte[ ] data)
        {
            using ( var memoryStream = new MemoryStream ( data ) )
            {
                // The order is fixed, starting with channel 1; any bytes after the fourth value
                // are left unread.
                Counts_ADC_CH1 = memoryStream.ReadInt ( );
                Counts_ADC_CH2 = memoryStream.ReadInt ( );
                Counts_ADC_CH3 = memoryStream.ReadInt ( );
                Counts_ADC_CH4 = memoryStream.ReadInt ( );
            }
        }
    }
}

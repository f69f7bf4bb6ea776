/*
 * For Analog_Frontend firmware, builds the write frame: the test command byte, then the charge
 * pump frequency and the analog output frequency. Unlike the read answer, no step size is written.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class TestDataWriteDacFrequencyConfig : TestDataWriteDacFrequencyConfig_Base, ISerializeWriteParameter
    {
        public byte[ ] SerializeWriteParameter ()
        {
            using var memoryStream = new MemoryStream ( );
            memoryStream.Write ( ( byte ) TestCommand );
            memoryStream.Write ( ChargePumpFrequency );
            memoryStream.Write ( AnalogOutputFrequency );
            return memoryStream.ToArray ( );
        }
    }
}

/*
 * For Analog_Frontend firmware, builds a one-byte read request holding the test command code. It
 * decodes the answer into charge pump frequency, analog output frequency and step size.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class TestDataReadDacFrequencyConfig : TestDataReadDacFrequencyConfig_Base, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public byte[ ] SerializeReadParameter ()
        {
            using var memoryStream = new MemoryStream ( );
            memoryStream.Write ( ( byte ) TestCommand );
            return memoryStream.ToArray ( );
        }

        public void DeserializeReadAnswer (byte[ ] data)
        {
            using ( var memoryStream = new MemoryStream ( data ) )
            {
                // The answer starts with one byte that is skipped before the three ushort values;
                // dropping this read would shift every field.
                memoryStream.ReadBYTE ( );
                ChargePumpFrequency = memoryStream.ReadUShort ( );
                AnalogOutputFrequency = memoryStream.ReadUShort ( );
                AnalogOutputStepSize = memoryStream.ReadUShort ( );
            }
        }
    }
}

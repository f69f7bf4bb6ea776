/*
 * For HC2A firmware, sends the test command code as the only request byte and decodes the answer
 * into a count and three floats.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify (FirmwareID.HC2A)]
    public class TestDataReadHumiGewichtenValues_HC2A : TestDataReadHumiGewichtenValues, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public void DeserializeReadAnswer (byte[ ] data)
        {
            using ( var memoryStream = new MemoryStream ( data ) )
            {
                // Skips the leading answer byte before HumiCount; after it the order must stay
                // count, reference, gain, Y0.
                memoryStream.ReadBYTE ( );
                HumiCount = memoryStream.ReadUShort ( );
                HumiRef = memoryStream.ReadFloat ( );
                HumiGainCalced = memoryStream.ReadFloat ( );
                HumiY0Calced = memoryStream.ReadFloat ( );
            }
        }

        public byte[ ] SerializeReadParameter ( )
        {
            return new byte[ ] { ( byte ) TestCommand };
        }
    }
}

/*
 * Requests the space temperature from Clip_CO2 firmware with a one-byte GetCo2SpaceTemp command
 * and parses the answer into Temperature.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class TestDataCo2SpaceTemp_Probe : TestDataCo2SpaceTemp, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Methods

        #region Public methods

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var elements = new MemoryStream(data))
            {
                // Stream.ReadByte skips the first answer byte and its result is discarded, so the
                // float is read from offset 1 onward.
                elements.ReadByte();
                this.Temperature = elements.ReadFloat();
            }
        }

        public byte[] SerializeReadParameter()
        {
            return new[] { (byte)this.TestCommand };
        }
        #endregion Public methods

        #endregion Methods
    }
}

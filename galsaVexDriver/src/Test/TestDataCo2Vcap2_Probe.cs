/*
 * Requests VCAP2 from Clip_CO2 firmware with a one-byte GetCo2VCAP2 command and reads the answer
 * into VCAP2.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class TestDataCo2Vcap2_Probe : TestDataCo2Vcap2, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Methods

        #region Public methods

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var elements = new MemoryStream(data))
            {
                // The leading answer byte is consumed and ignored, so VCAP2 is decoded from the
                // bytes after it, in the same layout as VCAP1.
                elements.ReadByte();
                this.VCAP2 = elements.ReadFloat();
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

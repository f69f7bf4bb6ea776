/*
 * Requests the connection setup result from WifiLogger and WifiLoggerHCD firmware with a one-byte
 * command. The answer is parsed in order: TestRunId as an int, then the Wifi, web service and
 * settings-written flags as booleans.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataConnectionSetupGetResult_WifiLogger : TestDataConnectionSetupGetResult, ISerializeReadParameter, IDeserializeReadAnswer
    {
        #region Methods

        #region Public methods

        public byte[] SerializeReadParameter()
        {
            return new[] { (byte)this.TestCommand };
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (var elements = new MemoryStream(data))
            {
                // Unlike the CO2 reads, no leading byte is skipped: parsing starts at offset 0
                // with the run id.
                this.TestRunId = elements.ReadInt();
                this.WifiResult = elements.ReadBool();
                this.WebServiceResult = elements.ReadBool();
                this.SettingsWritten = elements.ReadBool();
            }
        }
        #endregion Public methods

        #endregion Methods
    }
}

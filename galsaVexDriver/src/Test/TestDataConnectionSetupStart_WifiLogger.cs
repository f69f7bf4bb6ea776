/*
 * Serializes the connection setup start for WifiLogger and WifiLoggerHCD firmware as a fixed
 * sequence of fields. The order is command byte, run id, SSID, password, scheme byte, host, URL
 * path, port and the write-settings flag.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    public class TestDataConnectionSetupStart_WifiLogger : TestDataConnectionSetupStart, ISerializeWriteParameter
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream elements = new MemoryStream())
            {
                elements.WriteByte((byte)this.TestCommand);
                elements.Write(this.TestRunId);
                // A null SSID or password is replaced by an empty string before writing. Each
                // string is passed with a second argument (32, 63, 48 or 64) that sets its length.
                elements.Write(this.WifiSSID ?? string.Empty, 32);
                elements.Write(this.WifiPassword ?? string.Empty, 63);
                elements.Write((byte)this.WebServiceScheme);
                elements.Write(this.WebServiceHost, 48);
                elements.Write(this.WebServiceUrl, 64);
                elements.Write(this.WebServicePort);
                elements.Write(this.WriteSettingsIfTestSuccessfull);
                return elements.ToArray();
            }
        }

        #endregion Public methods

        #endregion Methods
    }
}

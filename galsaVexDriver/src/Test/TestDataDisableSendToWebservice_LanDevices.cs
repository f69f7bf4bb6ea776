/*
 * Serializes the web service sending switch test for the listed LAN logger firmware IDs. The
 * payload is the EnableSendToWebService command byte followed by the Disable flag.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    public class TestDataDisableSendToWebservice_LanDevices : TestDataDisableSendToWebservice, ISerializeWriteParameter
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new MemoryStream())
            {
                elements.Write((byte)this.TestCommand);
                // The bool is the only parameter, and the command byte stays the same for both
                // true and false.
                elements.Write(this.Disable);
                return elements.ToArray();
            }
        }
        #endregion Public methods

        #endregion Methods
    }
}

/*
 * Serializes an LED blink test for the listed LAN-family firmware IDs, using the TestCommand and
 * Mode that TestDataBlinkLED supplies. The write parameter is two bytes: the test command code
 * first, then the blink mode.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataBlinkLED_LanDevices : TestDataBlinkLED, ISerializeWriteParameter
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new MemoryStream())
            {
                // The order matters: the command byte sits at offset 0 and the mode byte at offset
                // 1.
                elements.Write((byte)TestCommand);
                elements.Write((byte)Mode);
                return elements.ToArray();
            }
        }

        #endregion Public methods

        #endregion Methods
    }
}

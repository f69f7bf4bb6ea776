/*
 * Holds the LED colour for an RF blink test and turns it into the write parameter for the
 * RfCommand.BlinkLed command. The attributes tie the class to the listed RF firmware IDs. The
 * payload has no test-command byte. SerializeWriteParameter writes only the Mode value as a single
 * byte.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Blink LED"), RfWriteCommand(RfCommand.BlinkLed)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class TestDataBlinkLEDRf : ISerializeWriteParameter
    {
        #region Properties

        /// <summary>
        /// Mode is cast straight to its byte value, so only the three enum values below have names
        /// on the wire.
        /// </summary>
        public BlinkModeRf Mode { get; set; }

        #endregion Properties

        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new MemoryStream())
            {
                // Mode is a byte-backed enum, so Orange produces the one-byte array {2}.
                elements.Write((byte)Mode);
                return elements.ToArray();
            }
        }

        #endregion Public methods

        #endregion Methods

        #region Other

        #region Enumerations

        public enum BlinkModeRf : byte
        {
            Green = 0,
            Red = 1,
            Orange = 2,
        }

        #endregion Enumerations

        #endregion Other
    }
}

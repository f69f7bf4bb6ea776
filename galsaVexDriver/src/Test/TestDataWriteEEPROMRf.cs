/*
 * Test command that writes bytes to EEPROM over RF. The base class holds the address and data and
 * fills the data from hex text, and the subclass for two RF logger firmware ids builds the
 * payload.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Write eeprom")]
    [RfWriteCommand(Enums.RfCommand.Test)]
    public abstract class TestDataWriteEEPROMRf : TestDataRf
    {
        public override Enums.TestCommand_Rf TestCommand =>
            Enums.TestCommand_Rf.WriteEeprom;

        public ushort Address { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// Reading this property always returns an empty string; only setting it has an effect, by
        /// replacing Data.
        /// </summary>
        public string SetDataAsHex
        {
            get => "";
            set => SetHexData(value);
        }

        /// <summary>
        /// Null becomes empty text, and "0x", spaces and line breaks are removed, so "0x12 0xAB"
        /// becomes "12AB", which gives the bytes 0x12 and 0xAB.
        /// </summary>
        private void SetHexData(string value)
        {
            string txt = (value ?? "")
                .Replace("0x", "")
                .Replace(" ", "")
                .Replace("\r", "")
                .Replace("\n", "");
            using (MemoryStream stream = new MemoryStream())
            {
                // The text is taken two characters per byte, so an odd trailing character is
                // ignored, and a pair that is not hex makes Convert.ToByte throw.
                for (int i = 0; i < txt.Length / 2; i++)
                {
                    byte b = Convert.ToByte(txt.Substring(i * 2, 2), 16);
                    stream.Write(b);
                }
                Data = stream.ToArray();
            }
        }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    public class TestDataWriteEEPROMRf_RfDevices : TestDataWriteEEPROMRf, ISerializeWriteParameter
    {
        /// <summary>
        /// Data must already be set, for example through SetDataAsHex. The payload is the command
        /// byte, Address, the length as one byte cast from Data.Length, then the data bytes.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using MemoryStream st = new MemoryStream();

            st.Write((byte)TestCommand);
            st.Write(Address);
            st.Write((byte)Data.Length);
            st.Write(Data, 0, Data.Length);

            return st.ToArray();
        }
    }
}

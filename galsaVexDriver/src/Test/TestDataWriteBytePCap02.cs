/*
 * Test command that writes one byte to a PCap02 address. The abstract base fixes the test command,
 * and the HCD_LDP subclass builds the payload.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Write PCap02 byte")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWriteBytePCap02 : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand =>
            Enums.TestCommand_Modbus.WritePCap02Byte;

        public ushort Address { get; set; }

        public byte Data { get; set; }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    public class TestDataWriteBytePCap02_HCD_LDP : TestDataWriteBytePCap02, ISerializeWriteParameter
    {
        /// <summary>
        /// The payload is the command byte, then Address, then the Data byte, in that order.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using MemoryStream st = new MemoryStream();

            st.Write((byte)TestCommand);
            st.Write(Address);
            st.Write(Data);

            return st.ToArray();
        }
    }
}

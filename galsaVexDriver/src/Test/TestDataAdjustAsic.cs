/*
 * Sends an adjust or clear request for ASIC counts as a Modbus read of the Test command and
 * reports the device's flag. The default read path sends the test command byte followed by the
 * AdjustClear choice. It waits the device timeout plus 1000 ms and parses the reply into State
 * only when the status is NO_ERROR.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    /// <summary>
    /// Adjust counts for HC2a
    /// </summary>
    [ClassNiceName("Test: Adjust Asic Counts")]
    [ModbusReadCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataAdjustAsicCounts_Base : TestData
    {
        private const Byte AdjustAsicCountsTestNumber = 52;

        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.AdjClearAsicCounts;

        public Enums.AdjustClear Command { get; set; }

        public Enums.AdjustFlag State { get; protected set; }
    }

    /// <summary>
    /// Asic counts adjustment
    /// </summary>
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class TestDataAdjustAsic : TestDataAdjustAsicCounts_Base, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public Byte[] SerializeReadParameter()
        {
            using var ms = new System.IO.MemoryStream();

            ms.Write((byte)TestCommand);
            ms.Write((byte)Command);

            return ms.ToArray();
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            using var ms = new System.IO.MemoryStream(data);
            // The first answer byte is discarded and the second byte carries the adjust flag.
            _ = ms.ReadBYTE();

            State = (Enums.AdjustFlag)ms.ReadBYTE();
        }
    }
}

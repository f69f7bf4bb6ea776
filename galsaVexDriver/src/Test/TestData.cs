using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    /// <summary>
    /// Base class of the test data
    /// </summary>
    public abstract class TestData
    {
        public abstract Enums.TestCommand_Modbus TestCommand { get; }
    }

    /// <summary>
    /// Base class of the rf test data
    /// </summary>
    public abstract class TestDataRf
    {
        public abstract Enums.TestCommand_Rf TestCommand { get; }
    }

    /// <summary>
    /// Asic counts test for HF5a and HC2a
    /// </summary>
    [ClassNiceName("Test: Acquire Asic Counts")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataAcquireAsicCounts_Base : TestData
    {
        private const Byte AcquireAsicCountsTestNumber = 51;

        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.AcquireAsicCounts;

        public Single Capacity { get; set; }

        public Enums.AdjustFlag State { get; protected set; }
    }

    /// <summary>
    /// Asic counts test for HF5a and HC2a
    /// </summary>
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class TestDataAcquireAsicCounts : TestDataAcquireAsicCounts_Base, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        /// <summary>
        /// Frame layout: the test-command byte, then Capacity as a Single.
        /// </summary>
        public Byte[] SerializeWriteParameter()
        {
            using var ms = new System.IO.MemoryStream();

            ms.Write((byte)TestCommand);
            ms.Write(Capacity);

            return ms.ToArray();
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using var ms = new System.IO.MemoryStream(data);
            // The first answer byte is skipped, and the byte after it is the adjust state.
            _ = ms.ReadBYTE();

            State = (Enums.AdjustFlag)ms.ReadBYTE();
        }
    }

    /// <summary>
    /// Test data for the output test of a HF5a cable obj
    /// </summary>
    [ClassNiceName("Test: Acquire analog output")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataAcquireOutput : TestData
    {
        private const Byte AcquireOutputTestNumber = 45;

        public override Enums.TestCommand_Modbus TestCommand => Enums.TestCommand_Modbus.AcquireOutput;

        /// <summary>
        /// Number of the analog output (1 to 8)
        /// </summary>
        public Enums.DacNumber Output { get; set; }

        /// <summary>
        /// Voltage range (0 - 5V, 0 - 10V)
        /// </summary>
        public Enums.OutputRange Range { get; set; }

        /// <summary>
        /// Low/high voltage (5V/10V) to adjust
        /// </summary>
        public Enums.LowHigh LowHigh { get; set; }

        /// <summary>
        /// Date and time of the adjust
        /// </summary>
        public DateTime Date { get; set; }

        public UInt16 Counts { get; set; }


        public Single Value { get; set; }

        private Byte _State;

        /// <summary>
        /// State of the adjustment process
        /// </summary>
        public Enums.AdjustFlag State
        {
            get => (Enums.AdjustFlag)_State;
            protected set => _State = (Byte)value;
        }

        /// <summary>
        /// State is kept as a raw byte so each bit can be tested as its own flag: bit 0 Error, bit
        /// 1 Acquire, bit 2 Adjust, bit 3 second point missing, bit 4 Delete.
        /// </summary>
        public bool Error => (_State & (1 << 0)) > 0;

        public bool AcquireError => (_State & (1 << 1)) > 0;

        public bool AdjustError => (_State & (1 << 2)) > 0;

        public bool AdjustErrorSecondMissing => (_State & (1 << 3)) > 0;

        public bool DeleteError => (_State & (1 << 4)) > 0;
    }

    /// <summary>
    /// Test data for the output test of a HF5a cable obj
    /// </summary>
    [FirmwareIdIdentify(Enums.FirmwareID.HF5A_Kabel)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    public class TestDataAcquireOutput_Hf5akabel : TestDataAcquireOutput, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public Byte[] SerializeWriteParameter()
        {
            using var ms = new System.IO.MemoryStream();

            // The field order here is the wire order and must match what the firmware expects;
            // enums are sent as single bytes.
            ms.Write((byte)TestCommand);
            ms.Write((byte)Output);
            ms.Write((byte)Range);
            ms.Write((byte)LowHigh);
            ms.Write(Date);

            ms.Write(Counts);
            ms.Write(Value);

            return ms.ToArray();
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using var ms = new System.IO.MemoryStream(data);
            // The first answer byte is skipped; the second is stored as the raw state byte used by
            // the error flags.
            _ = ms.ReadBYTE();

            State = (Enums.AdjustFlag)ms.ReadBYTE();
        }
    }
}

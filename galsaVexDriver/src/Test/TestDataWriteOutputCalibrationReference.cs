/*
 * Test command that writes the model and serial of an output calibration reference. The base holds
 * the two strings, and the HF3A and HF32A subclass writes them at fixed lengths.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Write output calibration reference")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWriteOutputCalibrationReference : TestData
    {
        private const byte WriteOutputCalibrationReferenceTestNumber = 60;

        public override Enums.TestCommand_Modbus TestCommand =>
            Enums.TestCommand_Modbus.TestConnectionSetupStart;

        public string ReferenceModel { get; set; }

        public string ReferenceSerial { get; set; }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    public class TestDataWriteOutputCalibrationReference_HF3A : TestDataWriteOutputCalibrationReference, ISerializeWriteParameter
    {
        private const int ReferenceModelLength = 20;
        private const int ReferenceSerialLength = 20;

        /// <summary>
        /// The command byte is written first, then each string through the Write overload that
        /// takes a length, with 20 for both, so the payload layout depends on these two constants.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using MemoryStream st = new MemoryStream();

            st.Write((byte)TestCommand);
            st.Write(ReferenceModel, ReferenceModelLength);
            st.Write(ReferenceSerial, ReferenceSerialLength);

            return st.ToArray();
        }
    }
}

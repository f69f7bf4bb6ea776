/*
 * Builds the write payload for the internal temperature sensor adjustment on RF mini loggers. The
 * payload is a single byte holding the RF test command, with no further parameters and no answer
 * parsing.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Adjust internal temp sensor")]
    [RfWriteCommand(Enums.RfCommand.Test)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    public class TestDataAdjustInternalTempSensorRf : TestDataRf, ISerializeWriteParameter
    {
        public override Enums.TestCommand_Rf TestCommand => Enums.TestCommand_Rf.AdjustInternalTempSensor;

        public Byte[] SerializeWriteParameter()
        {
            using var ms = new System.IO.MemoryStream();

            ms.Write((byte)TestCommand);

            return ms.ToArray();
        }
    }
}

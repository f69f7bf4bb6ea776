/*
 * Reads and writes two single-precision factors stored as eight consecutive EEPROM bytes at
 * address 123, A in the first four and B in the next four. Read decodes them only when the device
 * read succeeds and otherwise leaves the properties unchanged. Write serializes them in the same
 * order and sizes the request from the serialized bytes.
 */
using System;
using System.IO;
using System.Runtime;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{

    [ClassNiceName("PT1000 factors")]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    public class EEPROMDataPTABFactors_Probe : IObjectCustomReader, IObjectCustomWriter
    {
        public float PTFactorA { get; set; }

        public float PTFactorB { get; set; }

        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            var readCmd = new EEPROMData_Probe
            {
                Address = 123,
                Length = 8
            };
            var ret = await functions.Read(readCmd);
            if (ret == Status.NO_ERROR)
            {
                // The factors are decoded in the order A then B, matching the order in which Write
                // emits them.
                using (var stream = new MemoryStream(readCmd.Data))
                {
                    PTFactorA = stream.ReadFloat();
                    PTFactorB = stream.ReadFloat();
                }
            }
            return ret;
        }

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            byte[] writeData = null;
            using (var stream = new MemoryStream())
            {
                stream.Write(PTFactorA);
                stream.Write(PTFactorB);
                // Length comes from the serialized bytes, not a fixed value, so it always matches
                // what the stream extension produced for the two floats.
                writeData = stream.ToArray();
            }
            var writeCmd = new EEPROMData_Probe
            {
                Address = 123,
                Length = Convert.ToByte(writeData.Length),
                Data = writeData
            };
            return await functions.Write(writeCmd);
        }
    }
}

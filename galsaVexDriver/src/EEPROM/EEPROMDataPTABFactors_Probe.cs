  /*
   * Reads and writes the PT1000 factors A and B, stored as eight bytes at EEPROM address 123, each
   * a four-byte float in that order. Read issues a single request and updates both properties only
   * on success. Write serializes them in the same order and sends them in one request.
   */
  using System.IO;
  using System.Threading.Tasks;
  using galsaVex.Attributes;
  using galsaVex.Enums;
  using galsaVex.Interfaces;
  using galsaVex.PortDriver;

  namespace galsaVex.Driver.EEPROM
  {
    [ClassNiceName("PT1000 factors")]
    [ModbusReadCmd(ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    public class EEPROMDataPTABFactors_Probe : IObjectCustomReader, IObjectCustomWriter
    {
      public float PTFactorA { get; set; }
      public float PTFactorB { get; set; }

      public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
      {
        EEPROMData_Probe ReadCmd = new EEPROMData_Probe() { Address = 123, Length = 8 };

        PellaRa.Status status = await functions.Read(ReadCmd);
        if (status == PellaRa.Status.NO_ERROR)
        {
          using (MemoryStream ms = new MemoryStream(ReadCmd.Data))
          {
            PTFactorA = ms.ReadFloat();
            PTFactorB = ms.ReadFloat();
          }
        }

        return status;
      }

      public async Task<PellaRa.Status> Write(IObjectCustomReadWriteFunctions functions)
      {
        byte[] data = null;
        using (MemoryStream ms = new MemoryStream())
        {
          ms.Write(PTFactorA);
          ms.Write(PTFactorB);
          data = ms.ToArray();
        }
        // Length is taken from the serialized bytes rather than fixed.
        EEPROMData_Probe WriteCmd = new EEPROMData_Probe() { Address = 123, Length = (byte)data.Length, Data = data };
        return await functions.Write(WriteCmd);
      }
    }
  }

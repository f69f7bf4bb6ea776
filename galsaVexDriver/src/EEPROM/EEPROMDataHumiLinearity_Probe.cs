  /*
   * Moves the 203-byte humidity linearization block at EEPROM address 213 between the device and
   * two properties: 202 bytes of values followed by one version byte. Read fetches the block in
   * chunks of at most 64 bytes. It parses the block only when every chunk succeeded. Write
   * serializes the properties in the same order and sends them back in 64-byte chunks. Both
   * methods stop at the first transfer that does not return NO_ERROR and return that status.
   */
  using System;
  using System.IO;
  using System.Threading.Tasks;
  using galsaVex;
  using galsaVex.Attributes;
  using galsaVex.Enums;
  using galsaVex.Interfaces;
  using galsaVex.PortDriver;

  namespace galsaVex.Driver.EEPROM
  {
    [ClassNiceName("Humi linearization")]
    [ModbusReadCmd(ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    public class EEPROMDataHumiLinearity_Probe : IObjectCustomReader, IObjectCustomWriter
    {
      public short[] Linearty { get; set; }

      public byte LinearityVersion { get; set; }

      public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
      {
        int ReadLength = 203;
        // ceil(203 / 64) = 4 requests of 64, 64, 64 and 203 - 192 = 11 bytes, at addresses 213,
        // 277, 341 and 405.
        int ReadCnt = Convert.ToInt32(Math.Ceiling(ReadLength / 64d));
        EEPROMData_Probe ReadCmd = new EEPROMData_Probe();
        ReadCmd.Length = 64;

        PellaRa.Status status = PellaRa.Status.NO_ERROR;
        using (MemoryStream data = new MemoryStream())
        {
          for (int i = 0; i < ReadCnt; i++)
          {
            ReadCmd.Address = Convert.ToUInt16(213 + i * 64);
            ReadCmd.Length = Convert.ToByte(Math.Min(64, ReadLength - i * 64));
            status = await functions.Read(ReadCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;
            data.Write(ReadCmd.Data, 0, ReadCmd.Data.Length);
          }

          // After a failed chunk the properties are left untouched rather than filled from a
          // partial stream.
          if (status == PellaRa.Status.NO_ERROR)
          {
            // Rewind, since writing the chunks left the position at the end.
            data.Position = 0;
            Linearty = data.ReadShortArray(202);
            LinearityVersion = data.ReadBYTE();
          }
        }

        return status;
      }

      public async Task<PellaRa.Status> Write(IObjectCustomReadWriteFunctions functions)
      {
        EEPROMData_Probe WriteCmd = new EEPROMData_Probe();

        PellaRa.Status status = PellaRa.Status.NO_ERROR;
        using (MemoryStream ms = new MemoryStream())
        {
          ms.Write(Linearty, 202);
          ms.Write(LinearityVersion);
          ms.Position = 0;
          int cnt = 0;
          byte[] tmp = new byte[64];
          while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
          {
            // ms.Position - cnt is the offset of the chunk just read. For example, the second
            // chunk (Position 128, cnt 64) goes to 213 + 64 = 277.
            WriteCmd.Address = Convert.ToUInt16(213 + ms.Position - cnt);
            WriteCmd.Length = Convert.ToByte(cnt);
            WriteCmd.Data = new byte[cnt];
            Array.Copy(tmp, 0, WriteCmd.Data, 0, cnt);
            status = await functions.Write(WriteCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;
          }
        }
        return status;
      }
    }
  }

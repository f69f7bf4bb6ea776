  /*
   * Reads and writes a humidity sensor curve kept in 485 EEPROM bytes: one version byte followed
   * by 121 four-byte floats, held raw in Data. Read pulls the block in 64-byte chunks from
   * EepromAddress, pausing between requests. It replaces the version and Data only when all chunks
   * succeed. WriteImplementation streams the same layout back in 64-byte chunks, with a pause
   * after each. SensorCurve converts between Data and floats on every access, and a subclass can
   * relocate the whole block by overriding EepromAddress.
   */
  using System;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Threading.Tasks;
  using galsaVex;
  using galsaVex.Attributes;
  using galsaVex.Enums;
  using galsaVex.Interfaces;
  using galsaVex.PortDriver;

  namespace galsaVex.Driver.EEPROM
  {
    [ModbusReadCmd(ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [ClassNiceName("Humidity sensor curve")]
    public class EEPROMDataHumiSensorCurve_HC2A : BaseEEPROMDataWriter_HF3A, IObjectCustomReader // 485 Byte
    {
      private byte[] Data { get; set; }
      public byte SensorCurveVersion { get; set; }

      public float[] SensorCurve
      {
        get { return GetTKArray(); }
        set { SetTKArray(1, value); }
      }

      /// <summary>
      /// Start of the block; Read and WriteImplementation both derive every chunk address from it.
      /// </summary>
      protected virtual int EepromAddress { get { return 767; } }

      public EEPROMDataHumiSensorCurve_HC2A()
      {
        // 484 bytes = 121 floats × 4, so SensorCurve can be read before any Read and then yields
        // zeros.
        Data = new byte[484];
      }

      public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
      {
        int readLength = 485;
        // ceil(485 / 64) = 8 requests: seven of 64 bytes and a last one of 485 - 448 = 37 bytes.
        int readCnt = Convert.ToInt32(Math.Ceiling(readLength / 64d));
        EEPROMData_Probe readCmd = new EEPROMData_Probe();
        // A device instance builds a device-specific command; otherwise the plain command created
        // above is used.
        if (functions is wBaseDevice simple_device)
        {
          readCmd = simple_device.CreateSpecific<EEPROMData_Probe>();
        }
        readCmd.Length = 64;

        PellaRa.Status status = PellaRa.Status.NO_ERROR;
        using (MemoryStream data = new MemoryStream())
        {
          for (int i = 0; i < readCnt; i++)
          {
            readCmd.Address = Convert.ToUInt16(EepromAddress + i * 64);
            readCmd.Length = Convert.ToByte(Math.Min(64, readLength - i * 64));
            status = await functions.Read(readCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;
            data.Write(readCmd.Data, 0, readCmd.Data.Length);

            // The pause sits only between requests, so none follows the final chunk.
            if (i < readCnt - 1)
              await EEPROMCommunicationWaiter.WaitStandardDelay();
          }

          if (status == PellaRa.Status.NO_ERROR)
          {
            data.Position = 0;
            SensorCurveVersion = data.ReadBYTE();
            // 486 - 1 - 1 = 484 bytes, the curve that follows the version byte.
            Data = data.ReadByteArray(486 - 1 - 1);
          }

        }

        return status;
      }

      public override async Task<PellaRa.Status> WriteImplementation(IObjectCustomReadWriteFunctions functions)
      {
        EEPROMData_Probe writeCmd = new EEPROMData_Probe();
        if (functions is wBaseDevice simple_device)
        {
          writeCmd = simple_device.CreateSpecific<EEPROMData_Probe>();
        }

        PellaRa.Status status = PellaRa.Status.NO_ERROR;
        using (MemoryStream ms = new MemoryStream())
        {
          ms.Write(SensorCurveVersion);
          ms.Write(Data, 0, Data.Length);
          
          ms.Position = 0;
          int cnt = 0;
          byte[] tmp = new byte[64];
          while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
          {
            // Address of the chunk just read. For example, the second chunk (Position 128, cnt 64)
            // goes to EepromAddress + 64.
            writeCmd.Address = Convert.ToUInt16(EepromAddress + ms.Position - cnt);
            writeCmd.Length = Convert.ToByte(cnt);
            writeCmd.Data = new byte[cnt];
            Array.Copy(tmp, writeCmd.Data, cnt);
            status = await functions.Write(writeCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;

            // Unlike in Read, this pause also runs after the last chunk, and it is given the chunk
            // size.
            await EEPROMCommunicationWaiter.WaitBetweenWriteChunks(cnt);
          }
        }
        return status;
      }

      private float[] GetTKArray()
      {
        // 3 * 121 / 3 is 121, one float per 4-byte slot of Data.
        float[] RetVal = new float[3 * 121 / 3];
        for (int i = 0; i < 121; i++)
        {
          RetVal[i] = BitConverter.ToSingle(Data, i * 4);
        }

        return RetVal;
      }

      private void SetTKArray(byte offset, float[] value)
      {
        // Copies exactly 121 values, so value must hold at least 121 elements; any further
        // elements are ignored.
        for (int i = 0; i < 121; i++)
        {
          Array.Copy(BitConverter.GetBytes(value[i]), 0, Data, i * 4, 4);
        }
      }
    }
  }

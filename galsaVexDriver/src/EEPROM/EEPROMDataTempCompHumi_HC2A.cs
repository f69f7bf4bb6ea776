  /*
   * Reads and writes a humidity sensor's temperature compensation data in device EEPROM through
   * the read/write functions passed in. An info block sits at one address: a version byte, two
   * count bytes, then 15 humidity and 35 temperature points as signed hundredths. A 35 by 15 table
   * of signed hundredths sits at another address and is kept as raw bytes in Data. Read fetches
   * the info block in one transfer, then the table in 64-byte pages, pausing between transfers,
   * and WriteImplementation sends both back in the same order and chunking. The TempComp row
   * properties decode and encode rows of Data in memory only, so an edit reaches the device only
   * through a later write.
   */
  using System;
  using System.IO;
  using System.Linq;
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
    [ClassNiceName("Humidity sensor temperature compensation")]
    public class EEPROMDataTempCompHumi_HC2A : BaseEEPROMDataWriter_HF3A, IObjectCustomReader
    {
      /// <summary>
      /// The table has 35 temperature rows, and each row has 15 humidity columns.
      /// </summary>
      private const int TempereraturePointCount = 35;
      private const int HumidityPointCount = 15;
      /// <summary>
      /// Largest number of bytes moved by one Read or Write call here; longer areas are split into
      /// chunks of this size.
      /// </summary>
      private const int EepromPageSize = 64;
      /// <summary>
      /// Values are stored as hundredths, so 12.34 is stored as 1234.
      /// </summary>
      private const float ConversionFactor = 100f;

      /// <summary>
      /// Raw table bytes, row after row, 30 bytes per row; column c of row n starts at n * 30 + c *
      /// 2.
      /// </summary>
      private byte[] Data { get; set; }
      public byte VersionTempComp { get; set; }
      /// <summary>
      /// The counts are read and written back as they are, but every loop uses the fixed 15 and 35
      /// instead.
      /// </summary>
      public byte CountsTempCompHumi { get; set; }
      public byte CountsTempCompTemp { get; set; }

      public float[] ValueTempCompHumi { get; set; }
      public float[] ValueTempCompTemp { get; set; }

      /// <summary>
      /// With these values the 103-byte info block ends at 2278, below the table start of 2304, so
      /// the two areas do not overlap.
      /// </summary>
      protected virtual int EepromAddressInfos { get { return 2176; } }
      protected virtual int EepromAddressTkData { get { return 2304; } }

      /// <summary>
      /// Each TempCompNN is one row of 15 shorts (30 bytes), and row n starts at n * 30. The 35
      /// rows cover bytes 0 to 1049 of Data.
      /// </summary>
      public float[] TempComp00 { get { return GetTKArray(0); } set { SetTKArray(0, value); } }
      /// <summary>
      /// Each getter builds a new array, so changing an element of the returned array leaves Data
      /// untouched; assign the whole array back to store it.
      /// </summary>
      public float[] TempComp01 { get { return GetTKArray(30); } set { SetTKArray(30, value); } }
      public float[] TempComp02 { get { return GetTKArray(60); } set { SetTKArray(60, value); } }
      public float[] TempComp03 { get { return GetTKArray(90); } set { SetTKArray(90, value); } }
      public float[] TempComp04 { get { return GetTKArray(120); } set { SetTKArray(120, value); } }
      public float[] TempComp05 { get { return GetTKArray(150); } set { SetTKArray(150, value); } }
      public float[] TempComp06 { get { return GetTKArray(180); } set { SetTKArray(180, value); } }
      public float[] TempComp07 { get { return GetTKArray(210); } set { SetTKArray(210, value); } }
      public float[] TempComp08 { get { return GetTKArray(240); } set { SetTKArray(240, value); } }
      public float[] TempComp09 { get { return GetTKArray(270); } set { SetTKArray(270, value); } }
      public float[] TempComp10 { get { return GetTKArray(300); } set { SetTKArray(300, value); } }
      public float[] TempComp11 { get { return GetTKArray(330); } set { SetTKArray(330, value); } }
      public float[] TempComp12 { get { return GetTKArray(360); } set { SetTKArray(360, value); } }
      public float[] TempComp13 { get { return GetTKArray(390); } set { SetTKArray(390, value); } }
      public float[] TempComp14 { get { return GetTKArray(420); } set { SetTKArray(420, value); } }
      public float[] TempComp15 { get { return GetTKArray(450); } set { SetTKArray(450, value); } }
      public float[] TempComp16 { get { return GetTKArray(480); } set { SetTKArray(480, value); } }
      public float[] TempComp17 { get { return GetTKArray(510); } set { SetTKArray(510, value); } }
      public float[] TempComp18 { get { return GetTKArray(540); } set { SetTKArray(540, value); } }
      public float[] TempComp19 { get { return GetTKArray(570); } set { SetTKArray(570, value); } }
      public float[] TempComp20 { get { return GetTKArray(600); } set { SetTKArray(600, value); } }
      public float[] TempComp21 { get { return GetTKArray(630); } set { SetTKArray(630, value); } }
      public float[] TempComp22 { get { return GetTKArray(660); } set { SetTKArray(660, value); } }
      public float[] TempComp23 { get { return GetTKArray(690); } set { SetTKArray(690, value); } }
      public float[] TempComp24 { get { return GetTKArray(720); } set { SetTKArray(720, value); } }
      public float[] TempComp25 { get { return GetTKArray(750); } set { SetTKArray(750, value); } }
      public float[] TempComp26 { get { return GetTKArray(780); } set { SetTKArray(780, value); } }
      public float[] TempComp27 { get { return GetTKArray(810); } set { SetTKArray(810, value); } }
      public float[] TempComp28 { get { return GetTKArray(840); } set { SetTKArray(840, value); } }
      public float[] TempComp29 { get { return GetTKArray(870); } set { SetTKArray(870, value); } }
      public float[] TempComp30 { get { return GetTKArray(900); } set { SetTKArray(900, value); } }
      public float[] TempComp31 { get { return GetTKArray(930); } set { SetTKArray(930, value); } }
      public float[] TempComp32 { get { return GetTKArray(960); } set { SetTKArray(960, value); } }
      public float[] TempComp33 { get { return GetTKArray(990); } set { SetTKArray(990, value); } }
      public float[] TempComp34 { get { return GetTKArray(1020); } set { SetTKArray(1020, value); } }

      /// <summary>
      /// Data starts zero-filled, so every row reads as 0 until Read succeeds.
      /// </summary>
      public EEPROMDataTempCompHumi_HC2A()
      {
        // 35 * 15 * 2 = 1050 bytes, enough for every row property.
        Data = new byte[TempereraturePointCount * HumidityPointCount * 2];
        // Read fills these by index, so they must keep these lengths.
        ValueTempCompHumi = new float[HumidityPointCount];
        ValueTempCompTemp = new float[TempereraturePointCount];
      }

      /// <summary>
      /// Info block first, table second; a failed info read returns at once and the table is not
      /// requested.
      /// </summary>
      public async Task<PellaRa.Status> Read(IObjectCustomReadWriteFunctions functions)
      {
        {
          PellaRa.Status status = PellaRa.Status.NO_ERROR;
          EEPROMData_Probe readCmd = new EEPROMData_Probe();

          // The plain instance is replaced by a device-specific one when functions is a
          // wBaseDevice.
          if (functions is wBaseDevice simple_device)
          {
            readCmd = simple_device.CreateSpecific<EEPROMData_Probe>();
          }

          readCmd.Address = Convert.ToUInt16(EepromAddressInfos);
          // 3 + (15 + 35) * 2 = 103 bytes, fetched with a single read.
          readCmd.Length = 3 + (HumidityPointCount + TempereraturePointCount) * 2;

          using (MemoryStream data = new MemoryStream())
          {
            status = await functions.Read(readCmd);
            data.Write(readCmd.Data, 0, readCmd.Data.Length);

            if (status == PellaRa.Status.NO_ERROR)
            {
              data.Position = 0;
              // Bytes 0 to 2 hold the three header values, and the shorts start at offset 3.
              VersionTempComp = data.ReadBYTE();
              CountsTempCompHumi = data.ReadBYTE();
              CountsTempCompTemp = data.ReadBYTE();
              // Humidity points come before temperature points. WriteImplementation keeps the same
              // order.
              for (int i = 0; i < HumidityPointCount; i++)
                ValueTempCompHumi[i] = data.ReadShort() / ConversionFactor;
              // The temperature points follow the 15 humidity shorts, so they cover offsets 33 to
              // 102.
              for (int i = 0; i < TempereraturePointCount; i++)
                ValueTempCompTemp[i] = data.ReadShort() / ConversionFactor;
            }
          }

          // On failure the value arrays keep whatever they held before the call.
          if (status != PellaRa.Status.NO_ERROR)
            return status;
        }

        // Pause between the info block and the table transfers.
        await EEPROMCommunicationWaiter.WaitStandardDelay();

        {
          int readLength = TempereraturePointCount * HumidityPointCount * 2;
          // ceil(1050 / 64) = 17 reads: 16 full pages, then 1050 - 16 * 64 = 26 bytes.
          int readCnt = Convert.ToInt32(Math.Ceiling(readLength / 64d));
          EEPROMData_Probe readCmd = new EEPROMData_Probe();
          readCmd.Length = EepromPageSize;

          PellaRa.Status status = PellaRa.Status.NO_ERROR;
          using (MemoryStream data = new MemoryStream())
          {
            for (int i = 0; i < readCnt; i++)
            {
              // Page i starts i * 64 bytes into the table, so the last page (i = 16) starts at
              // 2304 + 1024 = 3328.
              readCmd.Address = Convert.ToUInt16(EepromAddressTkData + i * EepromPageSize);
              readCmd.Length = Convert.ToByte(Math.Min(EepromPageSize, readLength - i * EepromPageSize));
              status = await functions.Read(readCmd);
              // A failed page ends the loop, and the partly filled stream is then discarded.
              if (status != PellaRa.Status.NO_ERROR)
                break;
              data.Write(readCmd.Data, 0, readCmd.Data.Length);

              // There is no pause after the final page.
              if (i < readCnt - 1)
                await EEPROMCommunicationWaiter.WaitStandardDelay();
            }

            if (status == PellaRa.Status.NO_ERROR)
            {
              data.Position = 0;
              // Data is replaced only when all 17 reads succeeded.
              Data = data.ReadByteArray(length: readLength);
            }
          }

          return status;
        }
      }

      /// <summary>
      /// The info block goes out first, and the table only follows when every info chunk was
      /// accepted.
      /// </summary>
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
          // The byte layout matches what Read parses, so data that is read and then written back
          // keeps the same positions.
          ms.Write(VersionTempComp);
          ms.Write(CountsTempCompHumi);
          ms.Write(CountsTempCompTemp);
          // The cast truncates toward zero and does not clamp, unlike SetTKArray: 12.349 gives
          // 1234.9, then 1234, which reads back as 12.34.
          foreach (float f in ValueTempCompHumi)
            ms.Write((short)(f * ConversionFactor));
          foreach (float f in ValueTempCompTemp)
            ms.Write((short)(f * ConversionFactor));

          // The stream is rewound so the chunk loop starts at byte 0.
          ms.Position = 0;
          int cnt = 0;
          byte[] tmp = new byte[EepromPageSize];
          while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
          {
            // The 103 info bytes go out as 64 bytes at the info address and 39 bytes at that
            // address + 64.
            writeCmd.Address = Convert.ToUInt16(EepromAddressInfos + ms.Position - cnt);
            writeCmd.Length = Convert.ToByte(cnt);
            // Only cnt bytes are copied, so the short last chunk does not carry stale bytes left
            // in tmp by the previous chunk.
            writeCmd.Data = new byte[cnt];
            Array.Copy(tmp, writeCmd.Data, cnt);
            status = await functions.Write(writeCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;

            // The wait is given the chunk size and also runs after the final chunk.
            await EEPROMCommunicationWaiter.WaitBetweenWriteChunks(cnt);
          }
        }

        // The table is not written when the info block failed.
        if (status != PellaRa.Status.NO_ERROR)
          return status;

        // Pause between the two areas.
        await EEPROMCommunicationWaiter.WaitStandardDelay();

        using (MemoryStream ms = new MemoryStream())
        {
          // Data goes out exactly as held, including any row changes made through the TempComp
          // setters.
          ms.Write(Data, 0, Data.Length);

          ms.Position = 0;
          int cnt = 0;
          byte[] tmp = new byte[EepromPageSize];
          while ((cnt = ms.Read(tmp, 0, tmp.Length)) > 0)
          {
            // The 1050 table bytes go out in 17 chunks, the last of 26 bytes.
            writeCmd.Address = Convert.ToUInt16(EepromAddressTkData + ms.Position - cnt);
            writeCmd.Length = Convert.ToByte(cnt);
            writeCmd.Data = new byte[cnt];
            Array.Copy(tmp, writeCmd.Data, cnt);
            status = await functions.Write(writeCmd);
            if (status != PellaRa.Status.NO_ERROR)
              break;

            await EEPROMCommunicationWaiter.WaitBetweenWriteChunks(cnt);
          }
        }

        // This is NO_ERROR when every chunk succeeded, and otherwise the status of the first
        // failed write.
        return status;
      }

      /// <summary>
      /// Copies 30 bytes from startIdx, so startIdx + 30 must not exceed 1050.
      /// </summary>
      private float[] GetTKArray(int startIdx)
      {
        float[] RetVal = new float[HumidityPointCount];
        // Copying the row into tmp first lets BitConverter decode it from offset 0.
        byte[] tmp = new byte[HumidityPointCount * 2];
        for (int i = 0; i < HumidityPointCount * 2; i++)
        {
          tmp[i] = Data[startIdx + i];
        }
        for (int i = 0; i < HumidityPointCount; i++)
        {
          // BitConverter uses the machine's byte order, which matches SetTKArray, so a row written
          // by SetTKArray reads back unchanged.
          short temp = BitConverter.ToInt16(tmp, i * 2);
          // A raw value of -1234 becomes -12.34.
          RetVal[i] = temp / ConversionFactor;
        }

        return RetVal;
      }

      /// <summary>
      /// value must hold at least 15 elements. Exactly 30 bytes from startIdx are overwritten.
      /// </summary>
      private void SetTKArray(int startIdx, float[] value)
      {
        // k moves forward by 2 for each column, so column 14 is written at startIdx + 28.
        int k = startIdx;
        for (int i = 0; i < HumidityPointCount; i++)
        {
          // The value is clamped to the short range first, so 400 becomes 32767 and reads back as
          // 327.67. Convert.ToInt16 then rounds to nearest with ties to even, so 0.125 becomes 12.
          byte[] tmp = BitConverter.GetBytes(Convert.ToInt16(Math.Max(Math.Min(value[i] * ConversionFactor, short.MaxValue), short.MinValue)));
          int length = 2;
          // Each call overwrites exactly the two bytes of one column in Data.
          Array.Copy(tmp, 0, Data, k, length);
          k += length;
        }
      }
    }
  }

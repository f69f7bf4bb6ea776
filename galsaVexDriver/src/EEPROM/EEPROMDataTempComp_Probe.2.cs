/*
 * Keeps an HCD or HCD_LDP probe's temperature compensation table as 154 raw bytes plus a version
 * byte, shown as 14 arrays of 11 floats named Minus40 through 090. Read loads the 155 bytes from
 * EEPROM address 530 in blocks of up to 64 and overwrites Data and TempCompVersion only if every
 * block succeeds. Write sends the same bytes back in 64-byte chunks. The float properties decode
 * and encode Data on each access.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
  using Status = galsaVex.PortDriver.PellaRa.Status;
  [ClassNiceName("Temperature compensation")]
  [ModbusReadCmd(ModBusCommand.ReadEeprom)]
  [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
  [FirmwareIdIdentify(FirmwareID.HCD)]
  [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
  public class EEPROMDataTempComp_Probe : IObjectCustomReader, IObjectCustomWriter
  {
    /// <summary>
    /// Sized to 154 by the constructor; Write sends its actual length followed by the version, so
    /// the length of this array sets how much is written.
    /// </summary>
    public byte[] Data { get; set; }
    public byte TempCompVersion { get; set; }
    /// <summary>
    /// Each getter returns a fresh array; element edits are lost unless the array is assigned back.
    /// Offsets advance by 11, from 0 for Minus40 to 143 for 090.
    /// </summary>
    public float[] TempCompMinus40 { get => GetTKArray(0); set => SetTKArray(0, value); } // Byte 0 - 10
    public float[] TempCompMinus30 { get => GetTKArray(11); set => SetTKArray(11, value); } // Byte 11 - 21
    public float[] TempCompMinus20 { get => GetTKArray(22); set => SetTKArray(22, value); } // Byte 22 - 32
    public float[] TempCompMinus10 { get => GetTKArray(33); set => SetTKArray(33, value); } // Byte 33 - 43

    public float[] TempComp000 { get => GetTKArray(44); set => SetTKArray(44, value); } // Byte 44 - 54
    public float[] TempComp010 { get => GetTKArray(55); set => SetTKArray(55, value); } // Byte 55 - 65
    public float[] TempComp020 { get => GetTKArray(66); set => SetTKArray(66, value); } // Byte 66 - 76
    public float[] TempComp030 { get => GetTKArray(77); set => SetTKArray(77, value); } // Byte 77 - 87
    public float[] TempComp040 { get => GetTKArray(88); set => SetTKArray(88, value); } // Byte 88 - 98
    public float[] TempComp050 { get => GetTKArray(99); set => SetTKArray(99, value); } // Byte 99 - 109

    public float[] TempComp060 { get => GetTKArray(110); set => SetTKArray(110, value); } // Byte 110 - 120
    public float[] TempComp070 { get => GetTKArray(121); set => SetTKArray(121, value); } // Byte 121 - 131
    public float[] TempComp080 { get => GetTKArray(132); set => SetTKArray(132, value); } // Byte 132 - 142
    public float[] TempComp090 { get => GetTKArray(143); set => SetTKArray(143, value); } // Byte 143 - 153

    public EEPROMDataTempComp_Probe()
    {
      Data = new byte[154];
    }

    public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
    {
      // Read block size POSSIBLE 64!
      int readLength = 155;// Data array 154 byte plus 1 byte version byte
      // 155 / 64 rounds up to 3 blocks.
      int readCnt = Convert.ToInt32(Math.Ceiling((double)readLength / 64));

      EEPROMData_Probe readCmd = new EEPROMData_Probe();
      readCmd.Length = 64;

      Status result = Status.NO_ERROR;

      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        for (int i = 0; i < readCnt; i++)
        {
          // Gives block addresses 530, 594 and 658, the same base address used by the HCD_IC
          // table.
          readCmd.Address = Convert.ToUInt16(530 + i * 64); // Base address = 530 + 64 * block number
          // The block lengths are 64, 64 and then 155 - 128 = 27.
          readCmd.Length = Convert.ToByte(Math.Min(64, readLength - i * 64));

          result = await functions.Read(readCmd);

          // A failed block ends the loop; its status is returned and Data and the version keep
          // their previous values.
          if (result != Status.NO_ERROR)
            break;

          // Appends the returned bytes as they are, so the split below assumes every block came
          // back at full requested length.
          ms.Write(readCmd.Data, 0, readCmd.Data.Length);
        }


        if (result == Status.NO_ERROR)
        {
          ms.Position = 0;
          // The first 154 bytes become the table and byte 155 becomes the version.
          Data = ms.ReadByteArray(154);
          TempCompVersion = ms.ReadBYTE();
        }
      }
      return result;
    }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
      EEPROMData_Probe writeCmd = new EEPROMData_Probe();
      Status result = Status.NO_ERROR;

      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        ms.Write(Data, 0, Data.Length);
        ms.Write(TempCompVersion);

        ms.Position = 0;
        int c = 0; // Read counter
        byte[] tmp = new byte[64];
        while( (c=ms.Read(tmp,0,tmp.Length)) > 0) 
        {
          // Position minus the bytes just read is the chunk offset, so 155 bytes go out as 64 to
          // 530, 64 to 594 and 27 to 658.
          writeCmd.Address = Convert.ToUInt16(530 + (ms.Position-c));
          writeCmd.Length = Convert.ToByte(c);
          writeCmd.Data = new byte[c];
          Array.Copy(tmp, 0, writeCmd.Data, 0, c);
          result = await functions.Write(writeCmd);

          // Stops at the first failed write and returns its status; chunks already sent are not
          // undone.
          if (result != Status.NO_ERROR)
            break;
        }
      }
      return result;
    }

    #region private Helper

    /// <summary>
    /// Helpfunction
    /// </summary>
    /// <param name="startIdx"></param>
    /// <returns></returns>
    private float[] GetTKArray(int startIdx)
    {
      float[] result = new float[11];

      for (int idx = 0; idx < 11; idx++)
      {
        // Bytes of 128 or more count as negative: 200 becomes -56 and reads as -5.6, while 30
        // reads as 3.0.
        float val = Data[startIdx+idx];
        if (val >= 128) val = val - 256;
        result[idx] = val/10;
      }
      return result;
    }

    /// <summary>
    /// Helperfunction set
    /// </summary>
    /// <param name="startIdx"></param>
    /// <param name="value"></param>
    private void SetTKArray(int startIdx, float[] value)
    {
      for (int idx = 0; idx < 11; idx++)
      {
        // Needs at least 11 input values. For example, 3.04 scales to 30.4, rounds to 30 and is
        // stored as 30; -5.6 becomes -56, which is stored as 200.
        var val = value[idx]*10f;

        // Value limiter
        val = Math.Min(val, 127);
        val = Math.Max(val, -128);
        // Clamping to [-128, 127] before rounding keeps Convert.ToByte within range; midpoints
        // round to even.
        val = (float)Math.Round(val);

        if (val < 0) val = val + 256;

        Data[startIdx + idx] = Convert.ToByte(val);
      }
    }
    #endregion
  }
}

/*
 * Holds an HCD_IC probe's temperature compensation table as 341 raw EEPROM bytes plus a version
 * byte, and exposes it as 31 arrays of 11 floats, named Minus100 through 200 in steps of 10. Read
 * fetches 342 bytes from EEPROM address 530 in blocks of at most 64, using EEPROMData_Probe
 * commands, and replaces Data and TempCompVersion only if every block succeeds. Write sends Data
 * and then the version back to the same addresses in 64-byte chunks.
 */
using System;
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
  [FirmwareIdIdentify(FirmwareID.HCD_IC)]
  public class EEPROMDataTempComp_HCD_IC : IObjectCustomReader, IObjectCustomWriter
  {
    /// <summary>
    /// The constructor sizes this to 341 and Read replaces it; Write sends whatever length it has,
    /// so assigning a different-sized array changes the length written.
    /// </summary>
    public byte[] Data { get; set; }
    public byte TempCompVersion { get; set; }
    /// <summary>
    /// Each getter decodes a new array, so editing its elements leaves Data unchanged; assign the
    /// whole array back to store it. Offsets step by 11, so Minus100 starts at 0 and 200 at 330.
    /// </summary>
    public float[] TempCompMinus100 { get => GetTKArray(0); set => SetTKArray(0, value); } // Byte 0 - 10
    public float[] TempCompMinus090 { get => GetTKArray(11); set => SetTKArray(11, value); } // Byte 11 - 21
    public float[] TempCompMinus080 { get => GetTKArray(22); set => SetTKArray(22, value); } // Byte 22 - 32
    public float[] TempCompMinus070 { get => GetTKArray(33); set => SetTKArray(33, value); } // Byte 33 - 43
    public float[] TempCompMinus060 { get => GetTKArray(44); set => SetTKArray(44, value); } // Byte 44 - 54
    public float[] TempCompMinus050 { get => GetTKArray(55); set => SetTKArray(55, value); } // Byte 55 - 65
    public float[] TempCompMinus040 { get => GetTKArray(66); set => SetTKArray(66, value); } // Byte 66 - 76
    public float[] TempCompMinus030 { get => GetTKArray(77); set => SetTKArray(77, value); } // Byte 77 - 87
    public float[] TempCompMinus020 { get => GetTKArray(88); set => SetTKArray(88, value); } // Byte 88 - 98
    public float[] TempCompMinus010 { get => GetTKArray(99); set => SetTKArray(99, value); } // Byte 99 - 109

    public float[] TempComp000 { get => GetTKArray(110); set => SetTKArray(110, value); } // Byte 110 - 120
    public float[] TempComp010 { get => GetTKArray(121); set => SetTKArray(121, value); } // Byte 121 - 131
    public float[] TempComp020 { get => GetTKArray(132); set => SetTKArray(132, value); } // Byte 132 - 142
    public float[] TempComp030 { get => GetTKArray(143); set => SetTKArray(143, value); } // Byte 143 - 153
    public float[] TempComp040 { get => GetTKArray(154); set => SetTKArray(154, value); } // Byte 154 - 164
    public float[] TempComp050 { get => GetTKArray(165); set => SetTKArray(165, value); } // Byte 165 - 175
    public float[] TempComp060 { get => GetTKArray(176); set => SetTKArray(176, value); } // Byte 176 - 186
    public float[] TempComp070 { get => GetTKArray(187); set => SetTKArray(187, value); } // Byte 187 - 197
    public float[] TempComp080 { get => GetTKArray(198); set => SetTKArray(198, value); } // Byte 198 - 208
    public float[] TempComp090 { get => GetTKArray(209); set => SetTKArray(209, value); } // Byte 209 - 219

    public float[] TempComp100 { get => GetTKArray(220); set => SetTKArray(220, value); } // Byte 220 - 230
    public float[] TempComp110 { get => GetTKArray(231); set => SetTKArray(231, value); } // Byte 231 - 241
    public float[] TempComp120 { get => GetTKArray(242); set => SetTKArray(242, value); } // Byte 242 - 252
    public float[] TempComp130 { get => GetTKArray(253); set => SetTKArray(253, value); } // Byte 253 - 263
    public float[] TempComp140 { get => GetTKArray(264); set => SetTKArray(264, value); } // Byte 264 - 274
    public float[] TempComp150 { get => GetTKArray(275); set => SetTKArray(275, value); } // Byte 275 - 285
    public float[] TempComp160 { get => GetTKArray(286); set => SetTKArray(286, value); } // Byte 286 - 296
    public float[] TempComp170 { get => GetTKArray(297); set => SetTKArray(297, value); } // Byte 297 - 307
    public float[] TempComp180 { get => GetTKArray(308); set => SetTKArray(308, value); } // Byte 308 - 318
    public float[] TempComp190 { get => GetTKArray(319); set => SetTKArray(319, value); } // Byte 319 - 329
    
    public float[] TempComp200 { get => GetTKArray(330); set => SetTKArray(330, value); } // Byte 330 - 340

    public EEPROMDataTempComp_HCD_IC()
    {
      Data = new byte[341];
    }

    public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
    {
      // Read block size POSSIBLE 64!
      int readLength = 342;// Data array 341 byte plus 1 byte version byte
      // 342 / 64 rounds up to 6 blocks: five of 64 bytes and a last one of 22.
      int readCnt = Convert.ToInt32(Math.Ceiling((double)readLength / 64));

      EEPROMData_Probe readCmd = new EEPROMData_Probe();
      readCmd.Length = 64;

      Status result = Status.NO_ERROR;

      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        for (int i = 0; i < readCnt; i++)
        {
          // Block i starts at 530 + 64*i, which gives 530, 594, 658, 722, 786 and 850.
          readCmd.Address = Convert.ToUInt16(530 + i * 64); // Base address = 530 + 64 * block number
          // Limits the last block to the bytes still needed: 342 - 5*64 = 22.
          readCmd.Length = Convert.ToByte(Math.Min(64, readLength - i * 64));

          result = await functions.Read(readCmd);

          // The first failing block ends the loop and its status is returned; the partial bytes
          // are dropped and Data keeps its old contents.
          if (result != Status.NO_ERROR)
            break;

          // Appends however many bytes came back, so the parse below relies on each block
          // returning its requested length.
          ms.Write(readCmd.Data, 0, readCmd.Data.Length);
        }
                   

        if(result == Status.NO_ERROR)
        {
          ms.Position = 0;
          Data = ms.ReadByteArray(341);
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
          // After reading c bytes, Position - c is the chunk's start offset, so the six chunks go
          // to 530, 594, and so on up to 850, and the last one holds 22 bytes.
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
        // Each byte is a signed tenth: 25 reads as 2.5, while 246 becomes 246 - 256 = -10 and
        // reads as -1.0, so values span -12.8 to 12.7.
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
        // value needs at least 11 elements, and any extra ones are ignored. For example, -1.0
        // scales to -10, has 256 added and is stored as 246.
        var val = value[idx]*10f;

        // Value limiter
        val = Math.Min(val, 127);
        val = Math.Max(val, -128);
        // Values beyond 12.7 or below -12.8 are clamped first; Math.Round then rounds midpoints to
        // even, so 2.25 becomes 22.5 and then 22.
        val = (float)Math.Round(val);

        if (val < 0) val = val + 256;

        Data[startIdx + idx] = Convert.ToByte(val);
      }
    }
    #endregion
  }
}

  /*
   * Builds an RF test-command request that reads Count consecutive floats from EEPROM at Address,
   * and turns the answer bytes into Values.
   */
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using galsaVex;
  using galsaVex.Attributes;
  using galsaVex.Interfaces;
  using galsaVex.Driver.Test;
  using galsaVex.Enums;

  namespace galsaVex.Driver.EEPROM
  {
    [RfReadCommand(RfCommand.Test)]
    [ClassNiceName("EEPROM data (read multiple floats)")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    public class EEPROMDataReadFloatList_Rf : TestDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
      public override TestCommand_Rf TestCommand { get { return TestCommand_Rf.ReadEeprom; } }

      public ushort Address { get; set; }
      public byte Count { get; set; }
      public List<float> Values { get; set; }

      public EEPROMDataReadFloatList_Rf()
      {
        Values = new List<float>();
      }

      public byte[] SerializeReadParameter()
      {
        using (MemoryStream ms = new MemoryStream())
        {
          ms.Write((byte)TestCommand);
          ms.Write(Address);
          // The request carries a byte count, four bytes per float. A Count above 63 does not fit,
          // since 64 × 4 = 256 wraps to 0 in the cast.
          ms.Write((byte)(Count * 4));
          return ms.ToArray();
        }
      }

      public void DeserializeReadAnswer(byte[] data)
      {
        // Cleared first so a repeated read does not append to earlier values. Trailing bytes short
        // of a full float are ignored; for example, 10 bytes give 2 values.
        Values.Clear();
        int length = data.Length / 4;
        for (int i = 0; i < length; i++)
        {
          float tmp = BitConverter.ToSingle(data, i * 4);
          Values.Add(tmp);
        }
      }
    }
  }

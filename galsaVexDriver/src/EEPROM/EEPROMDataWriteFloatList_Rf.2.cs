/*
 * Serializes an RF test command that writes a list of floats into EEPROM: the command byte,
 * Address, a byte count of four per float, then the floats.
 */
using System;
using System.Collections.Generic;
using galsaVex.Attributes;
using galsaVex.Driver.Test;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
  [ClassNiceName("EEPROM data (write multiple floats)")]
  [RfWriteCommand(RfCommand.Test)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
  public class EEPROMDataWriteFloatList_Rf : TestDataRf, ISerializeWriteParameter
  {
    public override TestCommand_Rf TestCommand { get => TestCommand_Rf.WriteEeprom; }
    public ushort Address { get; set; }
    public List<float> Values { get; set; }
    public EEPROMDataWriteFloatList_Rf()
    {
      Values = new List<float>();
    }
    
    public byte[] SerializeWriteParameter()
    {
      // Remove end until bytes are ok
      while (Values.Count > 29)
        Values.RemoveAt(Values.Count - 1);

      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        ms.Write((byte)TestCommand);
        ms.Write(Address);
        ms.Write( Convert.ToByte( Values.Count*4));
        foreach (var item in Values)
          ms.Write(item);

        return ms.ToArray();
      }
    }
  }
}

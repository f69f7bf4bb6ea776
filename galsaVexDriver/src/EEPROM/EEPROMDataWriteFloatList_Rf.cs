/*
 * Builds the parameter bytes for an RF test command that writes a list of floats to EEPROM. The
 * bytes are the test-command byte, Address, a byte count, then each float, in that order, written
 * through the stream Write extensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Driver.Test;
using galsaVex.Interfaces;
using galsaVex.PortDriver;

namespace galsaVex.Driver.EEPROM
{
    [ClassNiceName("EEPROM data (write multiple floats)")]
    [RfWriteCommand(Enums.RfCommand.Test)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    public class EEPROMDataWriteFloatList_Rf : TestDataRf, ISerializeWriteParameter
    {
        public override Enums.TestCommand_Rf TestCommand => Enums.TestCommand_Rf.WriteEeprom;
        public UInt16 Address { get; set; }
        public List<Single> Values { get; set; }

        #region Konstruktor

        public EEPROMDataWriteFloatList_Rf()
        {
            this.Values = new List<Single>();
        }

        #endregion

        #region Implementierung Interfaces

        // ISerializeWriteParameter
        public Byte[] SerializeWriteParameter()
        {
            // Clip max. number of floats  
            while (Values.Count > 29)
            {
                // Trims the list in place to its first 29 entries, so the caller's Values loses
                // the rest too; 29 × 4 = 116 keeps the count within one byte.
                Values.RemoveAt(Values.Count-1);
            }

            // Write parameters for Write command
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((Byte)this.TestCommand);
                ms.Write(this.Address);
                // Byte length of the float payload, e.g. 3 floats give 12; an empty list gives 0
                // and no floats follow.
                ms.Write(Convert.ToByte(Values.Count * 4));
                foreach(float value in Values)
                {
                    ms.Write(value);
                }
                return ms.ToArray();
            }
        }
        #endregion
    }    
}

/*
 * Builds an RF test request that asks the device for a run of EEPROM bytes, then turns the reply
 * into floats. SerializeReadParameter produces the request from TestCommand, Address and Count,
 * and DeserializeReadAnswer then fills Values from the returned bytes.
 */
using System;
using System.Collections.Generic;
using galsaVex.Attributes;
using galsaVex.Driver.Test;
using galsaVex.Interfaces;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{
    /// <summary>
    /// Example how to build an RF read metric.
    /// </summary>
    [ClassNiceName("EEPROM data (read multiple floats)")]
    [RfReadCommand(Enums.RfCommand.Test)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    public class EEPROMDataReadFloatList_Rf : TestDataRf, ISerializeReadParameter, IDeserializeReadAnswer
    {
        public override Enums.TestCommand_Rf TestCommand => Enums.TestCommand_Rf.ReadEeprom;

        /// <summary>
        /// Address to read.
        /// </summary>        
        public ushort Address { get; set; }

        /// <summary>
        /// Number of floats to read.
        /// </summary>
        public byte Count { get; set; }

        /// <summary>
        /// Read float values.
        /// </summary>
        public List<float> Values { get; set; }

        public EEPROMDataReadFloatList_Rf()
        {
            Values = new List<float>();
        }

        public byte[] SerializeReadParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write((byte)TestCommand);
                ms.Write(Address);
                // The request carries a byte count, not a float count: Count 10 asks for 40 bytes,
                // and only counts up to 63 fit in the byte (63 * 4 = 252).
                ms.Write((byte)(Count * 4));
                return ms.ToArray();
            }
        }

        public void DeserializeReadAnswer(byte[] data)
        {
            // Values is cleared first, so it holds only the latest answer; a reply of 10 bytes
            // gives 2 floats and its last 2 bytes are ignored.
            Values.Clear();
            var floatCount = data.Length / 4;
            for (var i = 0; i < floatCount; i++)
            {
                var f = BitConverter.ToSingle(data, i * 4);
                Values.Add(f);
            }
        }
    }

}

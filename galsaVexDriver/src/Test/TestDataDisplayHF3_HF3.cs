/*
 * Serializes the HF3 display pattern test for HF3A and HF32A firmware as the command byte followed
 * by the Mode byte, so TestExit is sent as 4.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    public class TestDataDisplayHF3_HF3 : TestDataDisplayHF3, ISerializeWriteParameter 
    {
        #region Methods

        #region Public methods

        public byte[] SerializeWriteParameter()
        {
            using (var elements = new MemoryStream())
            {
                elements.Write((byte)TestCommand);
                elements.Write((byte)Mode);
                return elements.ToArray();
            }
        }
        #endregion Public methods

        #endregion Methods
    }
}

/*
 * Serializes the display backlight test for HF3A firmware as two bytes: the SetDisplayBacklight
 * command code, then the Mode value. For TestBacklight100 the second byte is 2.
 */
using System.IO;

using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class TestDataDisplayBacklight_HF3 : TestDataDisplayBacklightHF3, ISerializeWriteParameter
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

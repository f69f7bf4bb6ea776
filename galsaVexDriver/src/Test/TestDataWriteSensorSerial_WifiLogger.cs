/*
 * For WifiLogger firmware, the write frame is the test command byte followed by SensorSerial.
 * SensorSerial goes through the int overload, so its width follows the property's type.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify (FirmwareID.WifiLogger)]
    public class TestDataWriteSensorSerial_WifiLogger : TestDataWriteSensorSerial, ISerializeWriteParameter
    {
        public byte[ ] SerializeWriteParameter ()
        {
            using var memoryStream = new MemoryStream ( );
            memoryStream.Write ( ( byte ) TestCommand );
            memoryStream.Write ( SensorSerial );
            return memoryStream.ToArray ( );
        }
    }
}

/*
 * Sends the write protection switch as a Modbus write whose payload is only the
 * EnableWriteProtection flag. With no answer deserializer, only the transfer status comes back.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.WriteProtection
{
    /// <summary>
    /// Enables or disables the write protection of the device
    /// </summary>
    [ClassNiceName("Write protection")]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteProtection)]
    [AllIdentify]
    public class WriteProtectionData : Interfaces.ISerializeWriteParameter
    {

        public bool EnableWriteProtection { get;set; }

        public byte[] SerializeWriteParameter()
        {
            using System.IO.MemoryStream mem = new System.IO.MemoryStream();
            mem.Write(EnableWriteProtection);

            return mem.ToArray();
        }
    }
}

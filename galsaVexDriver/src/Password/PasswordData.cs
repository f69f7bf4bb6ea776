/*
 * Payload classes for the Modbus password commands of the HC2A, HF32A and HF3A firmware IDs.
 * PasswordReset and PasswordSet share one shape: the write parameter is the Password text in a
 * field of length 10, and the first byte of the answer becomes Status. The two classes differ only
 * in their command attribute and display name.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Password
{
    public abstract class PasswordData : IPasswordData
    {
        public abstract string Password { get; set; }
        public abstract StatePassword Status { get; set; }
    }

    [ClassNiceName("Password Reset")]
    [ModbusWriteCmd(ModBusCommand.ResetPassword)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class PasswordReset : PasswordData, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override string Password { get; set; }
        public override StatePassword Status { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                // Reset also sends a password field, so Password should be set before serializing;
                // 10 is the field length passed to the string writer of the stream.
                mem.Write(Password, 10);
                return mem.ToArray();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            // Only the first byte of the answer is read, and any further bytes are ignored.
            using (MemoryStream mem = new MemoryStream(data))
                Status = (StatePassword)mem.ReadBYTE();
        }
    }

    [ClassNiceName("Password Set")]
    [ModbusWriteCmd(ModBusCommand.SetPassword)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class PasswordSet : PasswordData, ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public override string Password { get; set; }
        public override StatePassword Status { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream mem = new MemoryStream())
            {
                mem.Write(Password, 10);
                return mem.ToArray();
            }
        }

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
                Status = (StatePassword)mem.ReadBYTE();
        }
    }
}
